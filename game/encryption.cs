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
		string s = "CHANGEME";
		string s2 = "CHANGEME";
		byte[] bytes = Encoding.ASCII.GetBytes( s );
		byte[] bytes2 = Encoding.ASCII.GetBytes( s2 );
		DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream( memoryStream , dESCryptoServiceProvider.CreateEncryptor( bytes , bytes2 ) , CryptoStreamMode.Write );
		StreamWriter streamWriter = new StreamWriter( cryptoStream );
		streamWriter.Write( data );
		streamWriter.Flush();
		cryptoStream.FlushFinalBlock();
		streamWriter.Flush();
		return Convert.ToBase64String( memoryStream.GetBuffer() , 0 , ( int )memoryStream.Length );
	}

	public static string Decode( string data )
	{
		string s = "CHANGEME";
		string s2 = "CHANGEME";
		byte[] bytes = Encoding.ASCII.GetBytes( s );
		byte[] bytes2 = Encoding.ASCII.GetBytes( s2 );
		byte[] buffer;
		try
		{
			buffer = Convert.FromBase64String( data );
		}
		catch
		{
			return null;
		}
		DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
		MemoryStream memoryStream = new MemoryStream( buffer );
		CryptoStream stream = new CryptoStream( memoryStream , dESCryptoServiceProvider.CreateDecryptor( bytes , bytes2 ) , CryptoStreamMode.Read );
		StreamReader streamReader = new StreamReader( stream );
		return streamReader.ReadToEnd();
	}
}
