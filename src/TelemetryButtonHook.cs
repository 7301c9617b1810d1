/*
 * Base for components that react when their UIButton fires. Start registers the instance as the
 * button's observer, and OnNotify calls the subclass's OnButtonFired only for UIButton
 * notifications whose argument is ButtonFire.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public abstract class TelemetryButtonHook : Observer
{
    protected override void Start()
    {
        base.Start();

        UIButton button = GetComponent<UIButton>();
        if (button != null)
            button.RegisterObserver(this);
    }

    public override void OnNotify(ISubject aSubject, System.Object aArgs)
    {
        base.OnNotify(aSubject, aArgs);

        if (aSubject is UIButton)
        {
            if ((ButtonComponent.ButtonState)aArgs == ButtonComponent.ButtonState.ButtonFire)
            {
                OnButtonFired();
            }
        }
    }

    protected abstract void OnButtonFired();
}
