/*
 * Typed Hashtable lookup that returns the given default when the key is missing, parses strings
 * into enums, and converts other values with Convert.ChangeType.
 */
using System.Collections;
using UnityEngine;
using System;

namespace TelraTia
{
    public static class HashtableExtensions
	{
		public static T GetValue<T>(this Hashtable hashtable, object key, T @default = default(T))
		{
			T result = @default;
			if (hashtable.ContainsKey(key))
			{
				object value = hashtable[key];

				if (typeof(Enum).IsAssignableFrom(typeof(T)))
				{
					if (value is string)
					{
						try
						{
							result = (T)Enum.Parse(typeof(T), (string)value);
						}
						catch
						{
							// A string that is not an enum name yields the default instead of
							// throwing.
							return result;
						}
					}
					else
					{
						// An enum value or a number gives the member of that numeric value.
						int intValue = (int)Convert.ChangeType(value, typeof(int));
						result = (T)Enum.ToObject(typeof(T), intValue);
					}
				}
				else
				{
					// An empty string leaves the default for any non-string target; for example,
					// "" read as int returns @default.
					if ((value is string && (string)value == string.Empty) == false || typeof(T) == typeof(string))
					{
						result = (T)Convert.ChangeType(value, typeof(T));
					}
				}
			}

			return result;
		}
	}
}
