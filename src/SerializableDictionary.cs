using System;
using System.Collections.Generic;

/// <summary>
/// A dictionary that can be marked serializable, so the user data holding it can be saved.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
	public SerializableDictionary()
	{
	}
}
