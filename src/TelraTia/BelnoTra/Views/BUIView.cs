using System.Collections.Generic;
using TelraTia.BelnoTra.Styles;

namespace TelraTia.BelnoTra.Views
{
    /// <summary>
    /// A view of the BelnoTra UI kit: it knows the view it was opened from, takes the style passed
    /// as the "STYLE" parameter, and names its telemetry context after its flow node.
    /// </summary>
    public class BUIView : View
    {
        private const string STYLE_PARAMETER_KEY = "STYLE";

        protected BUIStyleResource m_Style;

        /// <summary>
        /// The flow's node of this view; its ContextName names the view in telemetry.
        /// </summary>
        protected ViewNode m_TelemetryContext;

        /// <summary>
        /// The key of the view this one was opened from; empty when none.
        /// </summary>
        protected string FromViewKey
        {
            get { return GetParameterValue<string>(FlowManager.FROM_PARAMETER_KEY) ?? string.Empty; }
        }

        public override void OnViewLoaded(Dictionary<string, object> parameters)
        {
            base.OnViewLoaded(parameters);
            m_TelemetryContext = Node;
            BUIStyleResource style = GetParameterValue<BUIStyleResource>(STYLE_PARAMETER_KEY);
            if (style != null)
            {
                SetStyle(style);
            }
        }

        /// <summary>
        /// The view's buttons take the style's button colours.
        /// </summary>
        protected void SetStyle(BUIStyleResource style)
        {
            m_Style = style;
            if (style != null)
            {
                foreach (BUIButton button in GetComponentsInChildren<BUIButton>(true))
                {
                    button.colors = style.ButtonColors;
                }
            }
        }
    }
}
