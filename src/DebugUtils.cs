/*
 * Formats arrays and dictionaries as brace-wrapped, comma-separated text for logging, and returns
 * "null" for a null collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DebugUtils
{
	public static string ToString(Array array)
	{
		if (array == null)
			return "null";
		IEnumerable<string> ss = array.Cast<object>().Select(o => o.ToString());
		return "{" + string.Join(", ", ss.ToArray()) + "}";
	}

	public static string ToString<TKey, TValue>(Dictionary<TKey, TValue> dict)
	{
		if (dict == null)
			return "null";
		// Entries appear in enumeration order, for example {a:1, b:2}.
		var ss = dict.Select(kvp => kvp.Key + ":" + kvp.Value);
		return "{" + string.Join(", ", ss.ToArray()) + "}";
	}
}
