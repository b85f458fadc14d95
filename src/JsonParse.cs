/*
 * Wraps JsonFx serialization. For both the generic and the run-time-typed reads, null or empty
 * input and any exception thrown by the reader give null instead of an error.
 */
using System;
using UnityEngine;

using JsonFx.Json;

public static class JsonParse
{
    public static string Serialize(object obj) {
        return JsonWriter.Serialize(obj);
    }

    public static T Deserialize<T>(string str) where T : class {
        if(str == null || str == string.Empty)
            return null;

        //step 1. try
        T deserialized;

        // Because every Exception is caught, a malformed string or a type mismatch returns null,
        // which cannot be told apart from empty input.
        try {
            deserialized = JsonReader.Deserialize<T>(str);
        }
        catch(Exception) {
            deserialized = null;
        }

        return deserialized;
    }

    /// <summary>
    /// Same as Deserialize&lt;T&gt; for a type known only at run time.
    /// </summary>
    public static object Deserialize(string str, Type type) {
        if(str == null || str == string.Empty)
            return null;

        object deserialized;

        try {
            deserialized = JsonReader.Deserialize(str, type);
        }
        catch(Exception) {
            deserialized = null;
        }

        return deserialized;
    }
}
