/*
 * Copies a non-generic Hashtable into a typed Dictionary, casting each key to TKey and passing
 * each value through the caller's converter; a null table throws ArgumentNullException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TelraTia.UnityIAP.Products.Extensions
{
    public static class HashtableExtensions
    {
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(
            this Hashtable hashtable,
            Converter<object, TValue> valueConverter)
        {
            if (hashtable == null)
            {
                throw new ArgumentNullException();
            }

            var dictionary = new Dictionary<TKey, TValue>();

            foreach (var entry in hashtable)
            {
                var dictionaryEntry = (DictionaryEntry)entry;

                // A key that is not a TKey throws InvalidCastException here, so no partial
                // dictionary is returned.
                var key = (TKey)dictionaryEntry.Key;
                var value = valueConverter(dictionaryEntry.Value);

                dictionary.Add(key, value);
            }

            return dictionary;
        }
    }
}
