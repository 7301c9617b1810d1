using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Utilities
{
	[System.Serializable]
	public class EditableSerializableDictionary<TKey,TValue,TKeyValuePair> : IDictionary<TKey,TValue>, ISerializationCallbackReceiver where TKeyValuePair : SerializableKeyValuePair<TKey,TValue>, new()
	{

		private Dictionary<TKey,TValue> m_Dictionary = new Dictionary<TKey,TValue>();

		[SerializeField]
		protected List<TKeyValuePair> m_KeyValuePairList = new List<TKeyValuePair>();
	
		#region Dictionary Wrapper interface

		public TValue this[TKey index]
		{
			get { return m_Dictionary[index]; }
			set { m_Dictionary[index] = value; }
		}

		public ICollection<TKey> Keys
		{
			get { return m_Dictionary.Keys;  }
		}

		public ICollection<TValue> Values
		{
			get { return m_Dictionary.Values; }
		}

		public int Count
		{
			get { return m_Dictionary.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		#endregion
	
	
		#region ISerializationCallbackReceiver implementation
	
		public void OnBeforeSerialize()
		{
			m_KeyValuePairList.Clear();
        
			foreach( KeyValuePair<TKey,TValue> kvp in this )
			{
				TKeyValuePair kvPair = new TKeyValuePair()
				{
					Key = kvp.Key,
					Value = kvp.Value
				};
			
				m_KeyValuePairList.Add(kvPair);
			}
		}

		public virtual void OnAfterDeserialize()
		{
			m_Dictionary.Clear();

			for( int i = 0; i < m_KeyValuePairList.Count; i++ )
			{
				if( !m_Dictionary.ContainsKey(m_KeyValuePairList[i].Key) )
				{
					m_Dictionary.Add( m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value );
				}
			}
		}
	
		#endregion

		#region Dictionary Wrapper implementation

		/// <summary>
		/// Add the specified key and value.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void Add ( TKey key, TValue value )
		{
			m_Dictionary.Add( key, value );
		}

		/// <summary>
		/// Determines whether this instance contains the key
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance contains the key; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='key'>
		/// Key.
		/// </param>
		public bool ContainsKey ( TKey key )
		{
			return m_Dictionary.ContainsKey( key );
		}

		/// <summary>
		/// Remove the specified key.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		public bool Remove ( TKey key )
		{
			return m_Dictionary.Remove( key );
		}

		/// <summary>
		/// Tries the get value.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the value exists, <c>false</c> otherwise.
		/// </returns>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='value'>
		/// Value.
		/// </param>
		public bool TryGetValue ( TKey key, out TValue value )
		{
			return m_Dictionary.TryGetValue( key, out value );
		}

		/// <summary>
		/// Add the specified item.
		/// </summary>
		/// <param name='item'>
		/// Item.
		/// </param>
		public void Add ( KeyValuePair<TKey, TValue> item )
		{
			m_Dictionary.Add( item.Key, item.Value );
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		public void Clear ()
		{
			m_Dictionary.Clear();
		}

		/// <summary>
		/// Contains the specified item.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the dictionary contains the item, <c>false</c> otherwise.
		/// </returns>
		/// <param name='item'>
		/// Item.
		/// </param>
		public bool Contains (KeyValuePair<TKey,TValue> item)
		{
			return ((ICollection<KeyValuePair<TKey,TValue>>)m_Dictionary).Contains( item );
		}

		/// <summary>
		/// Copies to.
		/// </summary>
		/// <param name='array'>
		/// Array.
		/// </param>
		/// <param name='arrayIndex'>
		/// Array index.
		/// </param>
		public void CopyTo (KeyValuePair<TKey,TValue>[] array, int arrayIndex)
		{
			((ICollection)m_Dictionary).CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// Remove the specified item.
		/// </summary>
		/// <param name='item'>
		/// Item.
		/// </param>
		public bool Remove (KeyValuePair<TKey,TValue> item)
		{
			return ((ICollection<KeyValuePair<TKey,TValue>>)m_Dictionary).Remove( item );
		}

		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns>
		/// The enumerator.
		/// </returns>
		public IEnumerator<KeyValuePair<TKey,TValue>> GetEnumerator ()
		{
			return m_Dictionary.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return m_Dictionary.GetEnumerator();
		}

		#endregion
	};
}
