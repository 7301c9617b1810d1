using System;
using UnityEngine;

namespace Utilities
{
	[Serializable]
	public class StringGameObjectDictionary : EditableSerializableDictionary<string, GameObject, StringGameObjectPair>
	{
		public override void OnAfterDeserialize()
		{
			Clear();

			for( int i = 0; i < m_KeyValuePairList.Count; i++ )
			{
				//Make sure the key is set
				if( !ContainsKey(m_KeyValuePairList[i].Key) && !string.IsNullOrEmpty( m_KeyValuePairList[i].Key ) )
				{
					Add( m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value );
				}
				//Otherwise meddle with the key so it doesn't come up empty
				else
				{
					Add( m_KeyValuePairList[i].Key + i, m_KeyValuePairList[i].Value );
				}
			}
		}
	}

	[Serializable]
	public class StringGameObjectPair : SerializableKeyValuePair<string, GameObject>
	{ }
}
