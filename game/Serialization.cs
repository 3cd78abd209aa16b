/*
 * Offers two separate byte formats. BinaryFormatter handles arbitrary serializable object graphs,
 * and protobuf-net handles generic contract types. Bytes from one pair can be read back only by
 * the matching method of the same pair.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ProtoBuf;

public static class Serialization {
    // Here are your Serialize functions:
    
    public static byte[] Serialize( object data ) {
        
        BinaryFormatter   bf = new BinaryFormatter();
        MemoryStream      ms = new MemoryStream();
        
        bf.Serialize(ms, data);
        
        return ms.ToArray();
    }
    
    public static object Deserialize( byte[] data ) {
        
        BinaryFormatter   bf = new BinaryFormatter();
        MemoryStream      ms = new MemoryStream(data);
        
        // This clears only the local parameter. The stream still reads the caller's array.
        data = null;
        
        return bf.Deserialize(ms);
    }
	
	public static byte[] P_Serialize<T>(T data)
	{
		using(MemoryStream file = new MemoryStream ())
		{
			Serializer.Serialize<T> (file,data);
			return file.ToArray();
		}
	}
	
	public static T P_Deserialize<T>(byte[] bytes)
	{
		using(MemoryStream re = new MemoryStream(bytes))
		{
			// T must be the type, or a compatible contract, that was used with P_Serialize.
			return Serializer.Deserialize<T>(re);
		}
	}

}
