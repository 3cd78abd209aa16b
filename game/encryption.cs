/*
 * Converts strings to and from Base64 text encrypted with DES under a fixed key and IV. Encode
 * writes UTF-8 text through an encrypting stream, and Decode reverses the same steps.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class encryption
{
	public encryption()
	{
	}

	public static string Encode( string data )
	{
		string keyText = "CHANGEME";
		string ivText = "CHANGEME";
		// DES requires the key and IV to encode to exactly 8 bytes; otherwise creating the
		// encryptor throws.
		byte[] keyBytes = Encoding.ASCII.GetBytes( keyText );
		byte[] ivBytes = Encoding.ASCII.GetBytes( ivText );
		DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream( memoryStream , dESCryptoServiceProvider.CreateEncryptor( keyBytes , ivBytes ) , CryptoStreamMode.Write );
		StreamWriter streamWriter = new StreamWriter( cryptoStream );
		streamWriter.Write( data );
		streamWriter.Flush();
		// Flushing the final block writes the padding; without it the last bytes would be missing
		// from the output.
		cryptoStream.FlushFinalBlock();
		streamWriter.Flush();
		// GetBuffer may return spare capacity, so only Length bytes are encoded.
		return Convert.ToBase64String( memoryStream.GetBuffer() , 0 , ( int )memoryStream.Length );
	}

	public static string Decode( string data )
	{
		string keyText = "CHANGEME";
		string ivText = "CHANGEME";
		byte[] keyBytes = Encoding.ASCII.GetBytes( keyText );
		byte[] ivBytes = Encoding.ASCII.GetBytes( ivText );
		byte[] buffer;
		try
		{
			buffer = Convert.FromBase64String( data );
		}
		catch
		{
			// Text that is not valid Base64 yields null rather than an exception.
			return null;
		}
		DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
		MemoryStream memoryStream = new MemoryStream( buffer );
		CryptoStream stream = new CryptoStream( memoryStream , dESCryptoServiceProvider.CreateDecryptor( keyBytes , ivBytes ) , CryptoStreamMode.Read );
		StreamReader streamReader = new StreamReader( stream );
		return streamReader.ReadToEnd();
	}
}
