using System;
using UnityEngine;

namespace TelraTia.Utilities.Serializable
{
    /// <summary>
    /// A serializable pair of key value to be used in the Unity editor.
    /// </summary>
    [Serializable]
    public class SerializableKeyValuePair<TKey, TValue>
    {
        [SerializeField, Tooltip("The key corresponding to the value.")]
        TKey m_Key;
	
        /// <summary>
        /// The field's tooltip repeats the key's text, so the inspector shows the same hint for key
        /// and value.
        /// </summary>
        [SerializeField, Tooltip("The key corresponding to the value.")]
        TValue m_Value;
	
        public TKey Key
        {
            get { return m_Key; }
            set { m_Key = value; }
        }
	
        public TValue Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }
}
