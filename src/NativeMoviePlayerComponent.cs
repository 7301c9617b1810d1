using UnityEngine;

/// <summary>
/// A button over the movie (skip or action): it listens to its button, which shows at start, or
/// always, as the movie's resource says.
/// </summary>
public class NativeMoviePlayerComponent : SubjectObserver, ITappable
{
    [SerializeField]
    protected UIButton m_Button;

    protected bool m_UseFullScreenTransparentButton;
    protected bool m_IsButtonAlwaysVisible;

    public bool IsButtonAlwaysVisible { get { return m_IsButtonAlwaysVisible; } set { m_IsButtonAlwaysVisible = value; } }
    public bool ShowButtonAtStart { get; set; }
    public bool UseFullScreenTransparentButton { get { return m_UseFullScreenTransparentButton; } set { m_UseFullScreenTransparentButton = value; } }

    protected override void Start()
    {
        base.Start();
        if (m_Button != null)
        {
            m_Button.RegisterObserver(this);
            SetButtonVisiblility(ShowButtonAtStart || m_IsButtonAlwaysVisible);
        }
    }

    protected virtual void Update()
    {
    }

    protected void SetButtonVisiblility(bool isVisible)
    {
        m_Button.gameObject.SetActive(isVisible);
    }

    public virtual bool OnTapped(TouchEvent evt)
    {
        return false;
    }
}
