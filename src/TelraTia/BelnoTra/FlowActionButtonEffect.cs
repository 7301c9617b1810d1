using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.BelnoTra
{
    /// <summary>
    /// Runs a flow action, such as "CLOSE", when its button is released.
    /// </summary>
    public class FlowActionButtonEffect : BUIButtonEffect
    {
        [SerializeField]
        private string m_Action;

        protected override void OnButtonReleased(IBUIButton button)
        {
            base.OnButtonReleased(button);
            FlowManager.Instance.TriggerAction(m_Action, null, null, LoadSceneMode.Additive);
        }
    }
}
