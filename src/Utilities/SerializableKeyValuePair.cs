/*
 * Serializable key and value pair whose public fields Unity can save.
 */
using System;
using UnityEngine;

namespace Utilities
{
	[System.Serializable]
	public class SerializableKeyValuePair<TKey, TValue>
	{
		public TKey Key;
		public TValue Value;
	}
}
