/*
 * Provides the object node of a JSONNode tree: string keys mapped to child nodes, plus a Parse
 * entry point that forwards to JSONNode.Parse. Reading a missing key returns a JSONLazyCreator
 * bound to this object and key, while reading an index out of range returns null. Null values are
 * stored as JSONNull. Output comes as compact text, indented text, or a binary form made of a type
 * tag byte, the entry count, then each key followed by its node.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Umeng
{
	public class JSONObject : JSONNode, IEnumerable
	{
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
		public JSONObject(){}
		public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
		public override bool IsObject { get { return true; } }
		public override JSONNode this[string aKey]
		{
			// A missing key is not added here. The caller gets a JSONLazyCreator holding this
			// object and the key.
			get{ if (m_Dict.ContainsKey(aKey)) return m_Dict[aKey]; else return new JSONLazyCreator(this, aKey); }
			set{ if (value == null) value = new JSONNull(); if (m_Dict.ContainsKey(aKey)) m_Dict[aKey] = value; else m_Dict.Add(aKey, value); }
		}
		public override JSONNode this[int aIndex]
		{ 
			get 
			{
				// Positions follow the dictionary's enumeration order. ElementAt walks that order,
				// so each access costs time linear in the index.
				if (aIndex<0 || aIndex >= m_Dict.Count)
					return null;
				return m_Dict.ElementAt(aIndex).Value;
			}
			set
			{
				if (value == null)
					value = new JSONNull();
				// Out-of-range writes are dropped silently, unlike the string setter, which adds
				// missing keys.
				if (aIndex<0 || aIndex >= m_Dict.Count)
					return;
				string key = m_Dict.ElementAt(aIndex).Key;
				m_Dict[key] = value;
			}
		}
		public override int Count { get { return m_Dict.Count; } }

		public override void Add(string aKey, JSONNode aItem)
		{ 
			if (aItem == null)
				aItem = new JSONNull();
			// A null or empty key gets a fresh GUID string, so such items never overwrite one
			// another. A repeated real key replaces the old value.
			if (!string.IsNullOrEmpty(aKey))
			{	
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = aItem;
				else
					m_Dict.Add(aKey, aItem);
			}
			else
				m_Dict.Add(Guid.NewGuid().ToString(), aItem);
		}
		public override JSONNode Remove(string aKey)
		{ 
			if (!m_Dict.ContainsKey(aKey))
				return null;
			JSONNode tmp = m_Dict[aKey];
			m_Dict.Remove(aKey);
			return tmp;
		}
		public override JSONNode Remove(int aIndex)
		{ 
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;
			var item = m_Dict.ElementAt(aIndex);
			m_Dict.Remove(item.Key);
			return item.Value;
		}
		public override JSONNode Remove(JSONNode aNode)
		{ 
			try
			{
				// First throws when no value matches, and the catch turns that into null. Only the
				// first matching entry is removed.
				var item = m_Dict.Where(k => k.Value == aNode).First();
				m_Dict.Remove(item.Key);
				return aNode;
			}
			catch
			{
				return null;
			}
		}
		public override IEnumerable<JSONNode> Children
		{
			get{
				foreach(KeyValuePair<string, JSONNode> N in m_Dict)
					yield return N.Value;
			}
		}
		public IEnumerator GetEnumerator()
		{ 
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
				yield return N;
		}

		public override string ToString()
		{
			string tmp = "{";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
			{
				// tmp is "{" before the first entry, so the separator goes before every entry but
				// the first. For example, entries a=1 and b=2 give {"a":1, "b":2}.
				if (tmp.Length > 2) tmp += ", ";
				tmp += "\"" + JSONNode.Escape(N.Key) + "\":" + N.Value.ToString();
			}
			tmp += "}";
			return tmp;
		}
		internal override string ToString(string aIndent, string aPrefix)
		{
			string tmp = "{ ";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
			{
				// The same rule applies with the opening "{ " of length 2, so the comma appears
				// only after the first entry.
				if (tmp.Length > 3) tmp += ", ";
				tmp += "\n" + aPrefix + aIndent + "\"" + JSONNode.Escape(N.Key) + "\" : " + N.Value.ToString(aIndent, aPrefix + aIndent);
			}
			tmp += "\n" + aPrefix + "}";
			return tmp;
		}
		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Object);
			// BinaryWriter writes the count as four bytes and each key with a length prefix, so a
			// reader knows how many pairs follow.
			aWriter.Write(m_Dict.Count);
			foreach(string K in m_Dict.Keys)
			{
				aWriter.Write(K);
				m_Dict[K].Serialize(aWriter);
			}
		}
	}
	public static class JSON
	{
		public static JSONNode Parse (string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
