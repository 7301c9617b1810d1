using System;
using UnityEngine;
using Utilities;

namespace TelraTia.BelnoTra.Styles
{
    [Serializable]
    public class PlatformStyleMaskDictionary : EditableSerializableDictionary<RuntimePlatform, BUIStyleResource.eStyleMask, PlatformStyleMaskPair>
    {
        #region PUBLIC_METHODS
        /// <summary>
        /// Rebuilds the lookup from the serialized pair list after each load.
        /// </summary>
        public override void OnAfterDeserialize()
        {
            Clear();

            for(int i = 0; i < m_KeyValuePairList.Count; i++)
            {
                if (!ContainsKey(m_KeyValuePairList[i].Key))
                {
                    Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
                }
                else
                {
                    // A repeated platform is stored under its value plus its list index, or the
                    // next free value after that, so the pair stays visible.
                    RuntimePlatform key = m_KeyValuePairList[i].Key + i;
                    while (ContainsKey(key))
                    {
                        key++;
                    }
                    Add(key, m_KeyValuePairList[i].Value);
                }
            }
        }
        #endregion
    }

    [Serializable]
    public class PlatformStyleMaskPair : SerializableKeyValuePair<RuntimePlatform, BUIStyleResource.eStyleMask>
    {
    }
}
