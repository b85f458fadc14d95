// Stand-in for the JsonFx JSON library (not the library): hands on to LitJson; see README.md.
using System;
using LitJson;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return (T)Deserialize(value, typeof(T));
		}

		public static object Deserialize(string value, Type type)
		{
			return JsonMapper.ToObject(value, type);
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonMapper.ToJson(value);
		}
	}
}
