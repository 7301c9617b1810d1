/*
 * Base for components attached to a View: it keeps a reference to that view and offers empty
 * virtual hooks for loading, opening, closing, focus changes, the start of each of those sequences
 * and actions, for subclasses to override. Only the view reference, its clearing on destroy and
 * OnTriggerAction carry any behaviour.
 */
using System.Collections.Generic;

//-------------------------------------------------------------------------

public class ViewComponent : SubjectObserver 
{
    /// <summary>
    /// Set from outside through CurrentView; nothing in this class assigns it except the clear in
    /// OnDestroy.
    /// </summary>
    protected View m_View;

    // -------------------------------------------------------

    public View CurrentView{
        get{
            return m_View;
        }
        set{
            m_View = value;
        }
    }
    
    // -------------------------------------------------------

    protected override void OnDestroy() 
    {
        base.OnDestroy();

        // Cleared only after base.OnDestroy has run, so any base teardown that reads CurrentView
        // still gets the view, and afterwards the destroyed component no longer references it.
        m_View = null;
    }

    // -------------------------------------------------------

	public virtual void OnViewLoaded(Dictionary<string, object> parameters)
    {

    }

    // -------------------------------------------------------

    public virtual void OpenView(Dictionary<string, object> parameters)
    {

    }

    // -------------------------------------------------------

    public virtual void GainFocus(Dictionary<string, object> parameters)
    {

    }

    // -------------------------------------------------------
    
    public virtual void CloseView(Dictionary<string, object> parameters)
    {

    }

    // -------------------------------------------------------

    public virtual void LoseFocus(Dictionary<string, object> parameters)
    {

    }

    // -------------------------------------------------------

    public virtual void HandleAction(string action, Dictionary<string, object> parameters)
    {

    }

    // -------------------------------------------------------

    public virtual bool OnTriggerAction(string action, Dictionary<string, object> parameters)
    {
        // Returns true for every action and parameter set unless a subclass overrides it.
        return true;
    }

    // -------------------------------------------------------

    public virtual void StartOpeningSequence()
    {

    }

    // -------------------------------------------------------

    public virtual void StartFocusGainingSequence()
    {

    }

    // -------------------------------------------------------

    public virtual void StartClosingSequence()
    {

    }

    // -------------------------------------------------------

    public virtual void StartFocusLosingSequence()
    {

    }

    // -------------------------------------------------------

    public virtual void OnViewOpened()
    {

    }

    // -------------------------------------------------------

    public virtual void OnFocusGain()
    {

    }

    // -------------------------------------------------------

    public virtual void OnViewClosed()
    {

    }

    // -------------------------------------------------------

    public virtual void OnFocusLost()
    {

    }

}
