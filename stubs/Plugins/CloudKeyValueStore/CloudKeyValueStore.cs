// Stand-in for the platform's cloud key-value store (iCloud key-value storage, Google saved games),
// which no registry serves. Its values live in CloudKeyValueStore.json in the data folder, as the
// account's copy; Synchronize writes the local changes there and reads back what other devices
// changed, reporting the changed keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace CloudKeyValueStore
{
    /// <summary>The account's key-value store: strings, longs and doubles by key.</summary>
    public static class CloudStore
    {
        private static Dictionary<string, object> s_Values;
        private static readonly HashSet<string> s_Changed = new HashSet<string>();

        /// <summary>Raised by Synchronize with the keys that another device changed.</summary>
        public static event Action<string[]> ExternalChange;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "CloudKeyValueStore.json"); } }

        private static Dictionary<string, object> Read()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                : new Dictionary<string, object>();
        }

        private static Dictionary<string, object> Values
        {
            get { return s_Values ?? (s_Values = Read()); }
        }

        public static void Set(string key, object value)
        {
            Values[key] = value;
            s_Changed.Add(key);
        }

        public static object Get(string key)
        {
            return Values.TryGetValue(key, out object value) ? value : null;
        }

        public static bool Synchronize()
        {
            Dictionary<string, object> account = Read();
            string[] external = account.Where(p => !s_Changed.Contains(p.Key) && !Equals(p.Value, Get(p.Key)))
                                       .Select(p => p.Key).ToArray();
            foreach (string key in s_Changed)
            {
                if (Values.TryGetValue(key, out object value)) account[key] = value;
                else account.Remove(key);
            }
            s_Changed.Clear();
            s_Values = account;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(account));
            if (external.Length > 0)
            {
                ExternalChange?.Invoke(external);
            }
            return true;
        }

        public static void Clear()
        {
            foreach (string key in Values.Keys) s_Changed.Add(key);
            Values.Clear();
        }
    }
}
