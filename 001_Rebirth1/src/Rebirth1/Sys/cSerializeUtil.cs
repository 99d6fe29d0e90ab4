/*
 * Converts objects to and from BinaryFormatter data, either as an in-memory byte array or as a
 * file, and to and from XML files with XmlSerializer. Each file method opens its stream, reads or
 * writes everything, and closes it within one call. The bool-taking Load overloads only decide
 * whether to install LocalBinder, then hand off to the binder-taking overloads.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Rebirth1.Sys
{
	/// <summary>
	/// シリアライズユーティリティー
	/// </summary>
	public class cSerializeUtil
	{
		/// <summary>
		/// LocalBinderを使うオブジェクトをロードするためのバインダー
		/// </summary>
		class LocalBinder : SerializationBinder
	    {
	        /// <summary>
	        /// Resolves a stored type by its name alone and ignores the assembly recorded in the
	        /// data. For a name without an assembly, Type.GetType searches only the executing
	        /// assembly and the core library, and returns null when the type is not found.
	        /// </summary>
	        public override Type BindToType(string assemblyName, string typeName)
	        {
	            Type type = Type.GetType(typeName);
	            return type;
	        }
	    }

		public static void Save(string path, object obj)
		{
			// The whole object is serialized in memory first; FileMode.Create then creates the
			// file or truncates an existing one before the bytes are written.
			byte[] wordData = Save(obj);
			FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
			fs.Write(wordData, 0, wordData.Length);
			fs.Close();
		}
		
		public static object Load(string path, bool localBinder=false)
		{
			SerializationBinder binder = null;
			if(localBinder)	{	binder = new LocalBinder();		}
			return Load(path, binder);
		}
		
		public static object Load(string path, SerializationBinder binder)
		{
			object obj = null;
			FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
			BinaryFormatter bf = new BinaryFormatter();
			// With no binder, the formatter's own type resolution applies, which uses the assembly
			// names recorded in the data.
			if(binder != null) 	{	bf.Binder = binder;	}
			obj = bf.Deserialize(fs);
			fs.Close();
			return obj;
		}
		
		/// <summary>
		/// オブジェクトをシリアライズしてバイト列を返す
		/// </summary>
		public static byte[] Save(object obj)
		{
			MemoryStream ms = new MemoryStream();
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(ms, obj);
			return ms.ToArray();
		}
		
		/// <summary>
		/// データにシリアライザー化されたオブジェクトがバイナリで格納されているものを読みだして、オブジェクトに置きなおす
		/// </summary>
		/// <param name='data'>
		/// Data.
		/// </param>
		public static object Load(byte[] data, bool localBinder=false)
		{
			SerializationBinder binder = null;
			if(localBinder){	binder = new LocalBinder();	}
			return Load(data, binder);
		}
		public static object Load(byte[] data, SerializationBinder binder)
		{
			object obj = null;
			MemoryStream ms = new MemoryStream(data);
			BinaryFormatter bf = new BinaryFormatter();
			if(binder != null) 	{	bf.Binder = binder;	}
			obj = bf.Deserialize(ms);
			return obj;
		}
		
		/// <summary>
		/// The XmlSerializer is built for type, so obj must be assignable to it; Load must be given
		/// the same type to read the file back.
		/// </summary>
		public static void SaveXml(string path, object obj, Type type)
		{
			XmlSerializer serializer = new XmlSerializer(type);
			Encoding enc = new UTF8Encoding(false); // bomをつけない
			StreamWriter sw = new StreamWriter(path, false, enc);
			serializer.Serialize(sw, obj);
			sw.Close();
		}
		
		public static object LoadXml(string path, Type type)
		{
			XmlSerializer serializer = new XmlSerializer(type);
			Encoding enc = new UTF8Encoding(false); // bomをつけない
			// For reading, the given encoding is only a default: StreamReader still detects a
			// byte-order mark if the file starts with one.
			StreamReader sr = new StreamReader(path, enc);
			object recObject = serializer.Deserialize(sr);
			sr.Close();
			return recObject;
		}
	}
}
