using System.Collections;
using System.Collections.Generic;
using System.Security;

/// <summary>
/// One action of the flow: its key, the view it leads to, how it gets there, and the parameters it
/// adds. An "open" action replaces the current view with the target, a "push" action opens the
/// target over it, and a "close" action closes the current view, giving the focus back to the one
/// under it. An action without a target is left to the current view (View.HandleAction).
/// </summary>
public class ActionNode
{
    private const string OPEN = "open";
    public const string PUSH = "push";
    public const string CLOSE = "close";

    public string Key { get; private set; }

    public string Target { get; private set; }

    public string Type { get; private set; }

    public Dictionary<string, object> Parameters { get; private set; }

    public ActionNode(SecurityElement action)
    {
        Key = action.Attribute("key");
        Target = action.Attribute("target");
        Type = action.Attribute("type") ?? OPEN;
        Parameters = new Dictionary<string, object>();

        ArrayList parameters = action.GetElementsByTagName("parameter");
        if (parameters != null)
        {
            foreach (SecurityElement parameter in parameters)
            {
                Parameters[parameter.Attribute("key")] = parameter.ParameterValue();
            }
        }
    }
}
