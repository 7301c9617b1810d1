using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Title screen.
/// </summary>
public class TitleScreen : View
{
    // Actions
    private const string NEXT_SCENE_ACTION = "GO_TO_INTRO";
    public UIButton m_PlayButton; 			///REFERENCE

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        Telemetry.TitleScreenAppear();
    }

    /// <summary>
    /// Cleans up this instance once destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the scene reference so the destroyed view no longer holds the button.
        m_PlayButton = null;
    }

    /// <summary>
    /// Raises the notify event.
    /// </summary>
    /// <param name="subject">Subject notifying.</param>
    /// <param name="args">Arguments sent from the subject.</param>
    public override void OnNotify(ISubject subject, object args)
    {
        // Reacts only to button notifications that the play button confirms as its own press.
        if (subject is UIButton && m_PlayButton.IsFired(subject, args))
        {		
            Telemetry.TitleScreenButtonClicked("Play");
            // Additive mode loads the intro alongside this scene rather than replacing it.
            FlowManager.Instance.TriggerAction(NEXT_SCENE_ACTION, null, 
                                               null, LoadSceneMode.Additive);
        }
    }
}
