/*
 * Caches every Selectable under this object, inactive ones included, and can rewire their
 * navigation to link only within that set. UpdateNavigationLinks refreshes the cache first, so
 * children added after Awake are included.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.BelnoTra
{
    public class NavigationGroup : MonoBehaviour
    {
        private Selectable[] m_Selectables;

        public Selectable[] Selectables { get { return m_Selectables; } }

        private void Awake()
        {
            UpdateChildSelectables();
        }

        public void UpdateChildSelectables()
        {
            m_Selectables = GetComponentsInChildren<Selectable>(true);
        }

        public void UpdateNavigationLinks()
        {
            UpdateChildSelectables();

            if (m_Selectables != null)
            {
                for (int i = 0; i < m_Selectables.Length; i++)
                {
                    // Mode None is left untouched; any other mode becomes explicit links to the
                    // neighbours that FindSelectableOnUp and its sibling calls pick from the
                    // group's array.
                    if (m_Selectables[i].navigation.mode != Navigation.Mode.None)
                    {
                        Selectable selectable = m_Selectables[i];
                        selectable.navigation = new Navigation
                        {
                            mode = Navigation.Mode.Explicit,
                            selectOnUp = selectable.FindSelectableOnUp(m_Selectables),
                            selectOnDown = selectable.FindSelectableOnDown(m_Selectables),
                            selectOnLeft = selectable.FindSelectableOnLeft(m_Selectables),
                            selectOnRight = selectable.FindSelectableOnRight(m_Selectables)
                        };
                    }
                }
            }
        }
    }
}
