using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the player between the game's views as the flow table in Resources "Flow/Flow" says.
/// Each view is a scene whose root holds a View; the open views stand in a stack, the top one
/// having the focus. Actions are looked up on the current view first, then on the flow. Every
/// view gets a parameter table holding its view's parameters, its action's, the caller's and
/// "FROM": the key of the view the player came from.
/// </summary>
public class FlowManager : SingletonComponent<FlowManager>
{
    public const string FROM_PARAMETER_KEY = "FROM";
    private const string FLOW_RESOURCE_PATH = "Flow/Flow";

    private class OpenedView
    {
        public ViewNode Node;
        public View View;
        public Scene Scene;
    }

    private ViewNode m_Flow;
    private string m_StartView;
    private readonly Dictionary<string, ViewNode> m_Views = new Dictionary<string, ViewNode>();
    private readonly List<OpenedView> m_OpenedViews = new List<OpenedView>();
    private readonly Queue<IEnumerator> m_Transitions = new Queue<IEnumerator>();
    private bool m_IsInTransition;

    /// <summary>
    /// The view that has the focus, or null before the flow starts.
    /// </summary>
    public View CurrentView
    {
        get { return m_OpenedViews.Count > 0 ? m_OpenedViews[m_OpenedViews.Count - 1].View : null; }
    }

    protected override void Initialize()
    {
        base.Initialize();
        var parser = new SecurityParser();
        parser.LoadXml(((TextAsset)Resources.Load(FLOW_RESOURCE_PATH)).text);
        SecurityElement flow = parser.ToXml();

        m_Flow = new ViewNode(flow);
        m_StartView = flow.Attribute("start");
        foreach (SecurityElement element in flow.GetElementsByTagName("view"))
        {
            var view = new ViewNode(element);
            m_Views[view.Key] = view;
        }
    }

    /// <summary>
    /// Opens the flow's first view.
    /// </summary>
    public void StartFlow()
    {
        Run(Open(m_Views[m_StartView], new Dictionary<string, object>(), LoadSceneMode.Additive, null));
    }

    /// <summary>
    /// Runs the action from the current view, after any transition under way. The current view may
    /// refuse it (View.OnTriggerAction). onComplete is called once the action is done.
    /// </summary>
    public void TriggerAction(string action, Dictionary<string, object> parameters, Action onComplete, LoadSceneMode mode)
    {
        parameters = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
        Run(RunAction(action, parameters, onComplete, mode));
    }

    private void Run(IEnumerator transition)
    {
        m_Transitions.Enqueue(transition);
        if (!m_IsInTransition)
        {
            StartCoroutine(RunTransitions());
        }
    }

    private IEnumerator RunTransitions()
    {
        m_IsInTransition = true;
        while (m_Transitions.Count > 0)
        {
            yield return StartCoroutine(m_Transitions.Dequeue());
        }
        m_IsInTransition = false;
    }

    private IEnumerator RunAction(string action, Dictionary<string, object> parameters, Action onComplete, LoadSceneMode mode)
    {
        OpenedView current = m_OpenedViews.Count > 0 ? m_OpenedViews[m_OpenedViews.Count - 1] : null;
        if (current != null && !current.View.OnTriggerAction(action, parameters))
        {
            yield break;
        }

        ActionNode actionNode = current != null ? current.Node.GetAction(action) : null;
        actionNode = actionNode ?? m_Flow.GetAction(action);
        if (actionNode == null)
        {
            Debug.LogError("FlowManager: no action " + action + " from " + (current != null ? current.Node.Key : "the start"));
            yield break;
        }

        foreach (KeyValuePair<string, object> parameter in actionNode.Parameters)
        {
            if (!parameters.ContainsKey(parameter.Key))
            {
                parameters[parameter.Key] = parameter.Value;
            }
        }
        if (current != null && !parameters.ContainsKey(FROM_PARAMETER_KEY))
        {
            parameters[FROM_PARAMETER_KEY] = current.Node.Key;
        }

        if (actionNode.Type == ActionNode.CLOSE)
        {
            yield return StartCoroutine(Close(current, parameters));
            if (m_OpenedViews.Count > 0)
            {
                CurrentView.GainFocus(parameters);
            }
        }
        else if (string.IsNullOrEmpty(actionNode.Target))
        {
            current.View.HandleAction(action, parameters);
        }
        else
        {
            ViewNode target = m_Views[actionNode.Target];
            if (current != null && actionNode.Type == ActionNode.PUSH)
            {
                current.View.LoseFocus(parameters);
            }
            else if (current != null)
            {
                yield return StartCoroutine(Close(current, parameters));
            }
            yield return StartCoroutine(Open(target, parameters, mode, action));
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }

    private IEnumerator Open(ViewNode node, Dictionary<string, object> parameters, LoadSceneMode mode, string action)
    {
        foreach (KeyValuePair<string, object> parameter in node.Parameters)
        {
            if (!parameters.ContainsKey(parameter.Key))
            {
                parameters[parameter.Key] = parameter.Value;
            }
        }

        AsyncOperation loading = SceneManager.LoadSceneAsync(node.Name, mode);
        if (loading == null)
        {
            yield break;
        }
        yield return loading;

        Scene scene = SceneManager.GetSceneByName(node.Name);
        View view = null;
        foreach (GameObject root in scene.GetRootGameObjects())
        {
            view = view ?? root.GetComponentInChildren<View>(true);
        }
        if (view == null)
        {
            Debug.LogError("FlowManager: the scene " + node.Name + " holds no View");
            yield break;
        }

        m_OpenedViews.Add(new OpenedView { Node = node, View = view, Scene = scene });
        view.Node = node;
        view.OnViewLoaded(parameters);
        view.OpenView(parameters);
    }

    private IEnumerator Close(OpenedView opened, Dictionary<string, object> parameters)
    {
        m_OpenedViews.Remove(opened);
        if (opened.View != null)
        {
            opened.View.CloseView(parameters);
            while (opened.View != null && !opened.View.IsClosed)
            {
                yield return null;
            }
        }
        yield return SceneManager.UnloadSceneAsync(opened.Scene);
    }
}
