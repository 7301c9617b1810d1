/*
 * Describes one view as a key, a name, flags and two keyed maps, parameters and actions, usually
 * read from a SecurityElement. The XML constructor copies attributes into properties, then feeds
 * each parameter and action element through AddParameter and AddAction, which keep the first entry
 * for a key and log any later one. The inheriting constructor runs the XML constructor first and
 * then fills gaps from a base ViewNode, so the derived element's own values and entries win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using UnityEngine;

//-------------------------------------------------------------------------

public class ViewNode
{
    /// <summary>
    /// Overlay offset used by the XML constructor when overlayOffset is absent or does not parse;
    /// the code-built constructor does not fall back to it.
    /// </summary>
    private const float OVERLAY_OFFSET = 1f;

    public string Key { 
        get;
        set;
    }

    public string Name { 
        get;
        set;
    }

    public float? OverlayOffset { 
        get;
        set;
    }

    public string DefaultAction {
        get;
        set;
    }

    public bool ExitsOnBack {
        get;
        set;
    }

    public bool TrackTelemetry {
        get;
        set;
    }

    public string ContextName {
        get;
        set;
    }

    public Dictionary<string, object> Parameters {
        get;
        private set;
    }

    public Dictionary<string, ActionNode> Actions {
        get;
        private set;
    }

    // -------------------------------------------------------

    // This is the constructor to be used when initially setting up a view from XML.
    public ViewNode(SecurityElement view) 
    {
        Parameters      = new Dictionary<string, object>();
        Actions         = new Dictionary<string, ActionNode>();

        Key             = view.Attribute("key");
        Name            = view.Attribute("name");
        DefaultAction   = view.Attribute("defaultAction");
        // Only the exact lowercase text true sets this; True, yes or a missing attribute all give
        // false.
        ExitsOnBack     = view.Attribute("exitsOnBack") == "true";
        ContextName     = Name;
        TrackTelemetry  = true;

        string offset = view.Attribute("overlayOffset");
        float floatValue;
        // Invariant culture makes "0.5" parse the same under every device locale; a missing
        // attribute gives null, TryParse fails and the offset becomes 1.
        if (float.TryParse(offset, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
        {
            OverlayOffset = floatValue;
        }
        else
        {
            OverlayOffset = OVERLAY_OFFSET;
        }

        if( view.Attribute("contextName") != null ) {
            ContextName = view.Attribute("contextName");
        }

        if( view.Attribute("trackTelemetry") != null ) {
            // Unlike exitsOnBack, bool.Parse accepts True or FALSE in any case, but throws
            // FormatException on other text such as yes.
            TrackTelemetry = bool.Parse(view.Attribute("trackTelemetry"));
        }

		ArrayList parameters = view.GetElementsByTagName("parameter");
		if(parameters != null)
		{
			foreach (var param in parameters) 
            {
				var pNode = param as SecurityElement;
                AddParameter(
                    pNode.Attribute("key"),
                    pNode.ParameterValue());
			}
		}

		ArrayList actions = view.GetElementsByTagName("action");
		if(actions != null)
		{
			foreach (var action in actions) 
            {
				var aNode = action as SecurityElement;
                AddAction(new ActionNode(aNode));
			}
		}
    }

    // -------------------------------------------------------

    // This is the constructor to be used when extending the base class
    public ViewNode(SecurityElement viewNode, ViewNode baseView) : this(viewNode)
    {
        // These run after this(viewNode), so ?? only replaces values whose attribute was missing;
        // OverlayOffset and TrackTelemetry are not inherited and keep the XML constructor's
        // values.
        Key                     = Key               ?? baseView.Key;
        Name                    = Name              ?? baseView.Name;
        DefaultAction           = DefaultAction     ?? baseView.DefaultAction;
        ExitsOnBack             = !string.IsNullOrEmpty(viewNode.Attribute("exitsOnBack")) ? viewNode.Attribute("exitsOnBack") == "true" : baseView.ExitsOnBack;
        // ContextName is null here only when both name and contextName were missing; with a name
        // of "Shop" and no contextName it stays "Shop" rather than taking the base's.
        ContextName             = ContextName       ?? baseView.ContextName;

        //Add any actions that the base view has that the view node doesnt
        foreach(var action in baseView.Actions.Values)
        {
            // The derived element's actions are already present, so a base action with the same
            // key is skipped and logged, and only missing keys are filled.
            AddAction(action);
        }

        //Add any params that the base view has that the view node doesnt
        foreach(var param in baseView.Parameters)
        {
            AddParameter(param.Key, param.Value);
        }
    }

    // -------------------------------------------------------

    public ViewNode(string key, string name, float? overlayOffset, bool exitOnBack = false, string contextName = "", bool trackTelemetry = false)
    {
        // Nothing is defaulted here: a null overlayOffset stays null, contextName is empty rather
        // than the name, and telemetry is off unless asked for.
        Key             = key;
        Name            = name;
        OverlayOffset   = overlayOffset;
        ExitsOnBack     = exitOnBack;
        ContextName     = contextName;
        TrackTelemetry  = trackTelemetry;

        Parameters      = new Dictionary<string, object>();
        Actions         = new Dictionary<string, ActionNode>();
    }

    // -------------------------------------------------------

    public void AddAction(ActionNode action)
    {
        // The first entry wins for a key; a null key makes the Dictionary throw
        // ArgumentNullException.
        if (!Actions.ContainsKey(action.Key)) 
        {
            Actions.Add(action.Key, action);
        }
        else 
        {
            Debug.Log ("An action with the key " + action.Key + " already exists in the view " + Key);
        }
    }

    // -------------------------------------------------------

    public ActionNode GetAction(string actionKey)
    {
        // Returns null for an unknown key instead of throwing as the indexer would.
        var actionNode = (ActionNode)null;
        if (Actions.ContainsKey(actionKey)) 
        {
            actionNode = Actions[actionKey];
        }
        return actionNode;
    }

    // -------------------------------------------------------

    public void AddParameter (string parameterKey, object value)
    {
        if (!Parameters.ContainsKey(parameterKey)) 
        {
            Parameters.Add(parameterKey, value);
        }
        else 
        {
            Debug.Log ("A parameter with the key " + parameterKey + " already exists in the action " + Key);
        }
    }

    // -------------------------------------------------------

    public object GetParameter(string parameterKey)
    {
        // A stored null and a missing key both come back as null.
        var param = (object)null;
        if (Parameters.ContainsKey(parameterKey))
        {
            param = Parameters[parameterKey];
        }
        return param;
    }
}
