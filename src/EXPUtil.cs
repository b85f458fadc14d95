/*
 * Saves, loads, deletes and checks for files holding binary-serialized objects in a cache folder
 * under Application.persistentDataPath, and each path argument is appended to that folder. Save
 * and Load both use BinaryFormatter with VersionDeserializationBinder. That binder resolves each
 * serialized type name against the running assembly and ignores the assembly name recorded in the
 * stream, so a change in that recorded name or version does not block loading.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;

public class EXPUtil
{
	private static string _FileLocation = Application.persistentDataPath + "/cache/";
	
    public static void Save( string filePath, object data )
	{
		// File.Open does not create missing directories, so the cache folder must already exist;
		// FileMode.Create replaces any existing file.
		var stream = File.Open( _FileLocation + filePath, FileMode.Create );
		try {
		BinaryFormatter bin = new BinaryFormatter();
		bin.Binder = new VersionDeserializationBinder(); 
        bin.Serialize( stream, data );
		} finally { stream.Close(); }
	}
	
    public static void Delete( string filePath )
	{
		File.Delete(_FileLocation + filePath);
	}
	
    public static object Load( string filePath )
	{
		// If Deserialize throws, the finally block still closes the stream and the exception
		// propagates, so this placeholder is never returned.
		object returnData = new object();
		
		var stream = File.Open( _FileLocation + filePath, FileMode.Open );
		try {
		BinaryFormatter bin = new BinaryFormatter();
		bin.Binder = new VersionDeserializationBinder(); 		
        object newData = bin.Deserialize( stream );
		returnData = newData;
		} finally { stream.Close(); }
		
		return returnData;
	}
	
    public static bool CheckFile( string filePath )
	{
		return File.Exists( _FileLocation + filePath );
	}	
}

public sealed class VersionDeserializationBinder : SerializationBinder 
{ 
    public override System.Type BindToType( string assemblyName, string typeName )
    { 
        // Returning null from a binder makes the formatter fall back to its default type lookup.
        if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ) ) 
        { 
            Type typeToDeserialize = null; 

            assemblyName = Assembly.GetExecutingAssembly().FullName; 

            // The following line of code returns the type. 
            typeToDeserialize = Type.GetType(String.Format( "{0}, {1}", typeName, assemblyName ));

            return typeToDeserialize; 
        } 

        return null; 
    } 
}
