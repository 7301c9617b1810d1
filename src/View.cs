using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen of the game, opened and closed by FlowManager. The flow calls the public hooks; each
/// runs its sequence, which by default ends at once in the matching protected hook, and the
/// view's ViewComponents hear every step. A view listens to the buttons under it.
/// </summary>
public class View : SubjectObserver
{
    /// <summary>
    /// The parameters the view was opened with; never null.
    /// </summary>
    protected Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

    private bool m_IsClosed;

    /// <summary>
    /// The flow's description of this view.
    /// </summary>
    public ViewNode Node { get; set; }

    public bool IsClosed
    {
        get { return m_IsClosed; }
    }

    private IEnumerable<ViewComponent> Components
    {
        get { return GetComponentsInChildren<ViewComponent>(true); }
    }

    protected virtual void Awake()
    {
    }

    protected override void Start()
    {
        base.Start();
        foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
        {
            button.RegisterObserver(this);
        }
    }

    protected T GetParameterValue<T>(string key)
    {
        object value;
        if (m_Parameters.TryGetValue(key, out value) && value is T)
        {
            return (T)value;
        }
        return default(T);
    }

    public virtual void OnViewLoaded(Dictionary<string, object> parameters)
    {
        m_Parameters = parameters;
        foreach (ViewComponent component in Components)
        {
            component.CurrentView = this;
            component.OnViewLoaded(parameters);
        }
    }

    public virtual void OpenView(Dictionary<string, object> parameters)
    {
        foreach (ViewComponent component in Components)
        {
            component.OpenView(parameters);
        }
        StartOpeningSequence();
    }

    protected virtual void StartOpeningSequence()
    {
        foreach (ViewComponent component in Components)
        {
            component.StartOpeningSequence();
        }
        OnViewOpened();
    }

    protected virtual void OnViewOpened()
    {
        foreach (ViewComponent component in Components)
        {
            component.OnViewOpened();
        }
    }

    public virtual void GainFocus(Dictionary<string, object> parameters)
    {
        foreach (ViewComponent component in Components)
        {
            component.GainFocus(parameters);
        }
        StartFocusGainingSequence();
    }

    protected virtual void StartFocusGainingSequence()
    {
        foreach (ViewComponent component in Components)
        {
            component.StartFocusGainingSequence();
        }
        OnFocusGain();
    }

    protected virtual void OnFocusGain()
    {
        foreach (ViewComponent component in Components)
        {
            component.OnFocusGain();
        }
    }

    public virtual void LoseFocus(Dictionary<string, object> parameters)
    {
        foreach (ViewComponent component in Components)
        {
            component.LoseFocus(parameters);
        }
        StartFocusLosingSequence();
    }

    protected virtual void StartFocusLosingSequence()
    {
        foreach (ViewComponent component in Components)
        {
            component.StartFocusLosingSequence();
        }
        OnFocusLost();
    }

    protected virtual void OnFocusLost()
    {
        foreach (ViewComponent component in Components)
        {
            component.OnFocusLost();
        }
    }

    public virtual void CloseView(Dictionary<string, object> parameters)
    {
        foreach (ViewComponent component in Components)
        {
            component.CloseView(parameters);
        }
        StartClosingSequence();
    }

    protected virtual void StartClosingSequence()
    {
        foreach (ViewComponent component in Components)
        {
            component.StartClosingSequence();
        }
        OnViewClosed();
    }

    /// <summary>
    /// The view is closed; the flow then unloads its scene.
    /// </summary>
    protected virtual void OnViewClosed()
    {
        foreach (ViewComponent component in Components)
        {
            component.OnViewClosed();
        }
        m_IsClosed = true;
    }

    /// <summary>
    /// An action the flow leaves to the view, such as reloading it with other parameters.
    /// </summary>
    public virtual void HandleAction(string action, Dictionary<string, object> parameters)
    {
        foreach (ViewComponent component in Components)
        {
            component.HandleAction(action, parameters);
        }
    }

    /// <summary>
    /// Asked before the flow runs an action from this view; false stops it.
    /// </summary>
    public virtual bool OnTriggerAction(string action, Dictionary<string, object> parameters)
    {
        bool allowed = true;
        foreach (ViewComponent component in Components)
        {
            allowed &= component.OnTriggerAction(action, parameters);
        }
        return allowed;
    }
}
