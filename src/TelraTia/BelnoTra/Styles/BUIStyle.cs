/*
 * Asset-based singleton that exposes one inspector-assigned style resource as read-only through
 * Style, and can be created from the asset menu.
 */
using UnityEngine;

namespace TelraTia.BelnoTra.Styles
{
    [CreateAssetMenu(fileName = "BUIStyle", menuName = "ScriptableObjects/BelnoTra/BUIStyle", order = 0)]
    [ResourcePath("UI/BUIStyle")]
    public class BUIStyle : ScriptableSingleton<BUIStyle>
    {
        #region FIELDS
        [SerializeField]
        BUIStyleResource m_StyleResource;
        #endregion

        #region PROPERTIES
        public BUIStyleResource Style { get { return m_StyleResource; } }
        #endregion
    }
}
