using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace TelraTia.Settings.Configurations
{
    /// <summary>
    /// A settings function: the actions it runs when the player goes through with it.
    /// </summary>
    public abstract class SettingsFunctionHandler
    {
        private readonly Action[] m_Actions;

        protected SettingsFunctionHandler(params Action[] actions)
        {
            m_Actions = actions;
        }

        /// <summary>
        /// Runs the actions in the order given.
        /// </summary>
        protected void InvokeActions()
        {
            foreach (Action action in m_Actions)
            {
                action();
            }
        }

        protected static void TriggerFlowAction(string action, Dictionary<string, object> parameters)
        {
            FlowManager.Instance.TriggerAction(action, parameters, null, LoadSceneMode.Additive);
        }
    }
}
