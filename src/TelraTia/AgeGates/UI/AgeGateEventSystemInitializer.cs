using UnityEngine;
using UnityEngine.EventSystems;

namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// Makes sure the UI has an event system, so that the gate's keys take taps in any scene.
    /// </summary>
    public class AgeGateEventSystemInitializer : MonoBehaviour
    {
        private void Awake()
        {
            if (EventSystem.current == null)
            {
                gameObject.AddComponent<EventSystem>();
            }
        }
    }
}
