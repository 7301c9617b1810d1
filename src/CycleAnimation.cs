/*
 * Plays up to three clips on one sprite in order (intro, cycle, end), moving to the next through
 * the sprite's completion delegate. A missing sprite or an out-of-range clip id skips that stage
 * at once. Observers get INTRO_COMPLETED when the cycle clip starts and CYCLE_COMPLETED when the
 * end clip starts; END_COMPLETED is always sent last. Stop jumps straight to the end stage.
 */
using UnityEngine;

public class CycleAnimation : BaseAnimation
{
    #region Enum

    public enum eState
    {
        INTRO_COMPLETED,
        CYCLE_COMPLETED,
        END_COMPLETED
    }

    #endregion	//	Enum

    #region Public Members

    public BudgeAnimatedSprite m_Animation = null;
    public int m_IntroClipId = 0;
    public int m_CycleClipId = 1;
    public int m_EndClipId = 2;
    /// <summary>
    /// When true, the sprite is shown on Play and hidden after the end stage.
    /// </summary>
    public bool m_IsHiddingWhenStopped = true;

    #endregion	//	Public Members

    #region Protected Functions

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Animation = null;
    }

    #endregion	//	Protected Functions

    #region Public Functions

    public override void Play()
    {
        if (m_Animation != null)
        {
            if (m_IsHiddingWhenStopped == true)
            {
                m_Animation.gameObject.SetActive(true);
            }
            PlayIntroAnimation(m_Animation);
        }
    }

    public override void Stop()
    {
        if (m_Animation != null)
        {
            // The delegate is cleared before stopping so the interrupted clip cannot advance the
            // chain a second time.
            m_Animation.m_AnimationCompleteDelegate = null;
            m_Animation.Stop();
        }
        // Skips to the end stage, so a valid end clip still plays after Stop and END_COMPLETED
        // follows.
        OnCycleAnimationCompleted(m_Animation, m_CycleClipId);        
    }

    #endregion	//	Public Functions

    #region Private Functions

    private void PlayIntroAnimation(BudgeAnimatedSprite animSprite)
    {
        if (animSprite != null && m_IntroClipId >= 0 && m_IntroClipId < animSprite.AnimationData.AnimationClips.Count)
        {
            animSprite.m_AnimationCompleteDelegate = OnIntroAnimationCompleted;
            animSprite.Play(m_IntroClipId, false);
        }
        else
        {
            OnIntroAnimationCompleted(animSprite, m_IntroClipId);
        }
    }

    private void OnIntroAnimationCompleted(BudgeAnimatedSprite animSprite, int clipId)
    {
        if (animSprite != null && m_CycleClipId >= 0 && m_CycleClipId < animSprite.AnimationData.AnimationClips.Count)
        {
            animSprite.m_AnimationCompleteDelegate = OnCycleAnimationCompleted;
            animSprite.Play(m_CycleClipId, false);

            // Sent only when the cycle clip is valid; a skipped cycle stage means observers never
            // see INTRO_COMPLETED.
            NotifyObservers(eState.INTRO_COMPLETED);
        }
        else
        {
            OnCycleAnimationCompleted(animSprite, m_CycleClipId);
        }
    }

    private void OnCycleAnimationCompleted(BudgeAnimatedSprite animSprite, int clipId)
    {
        if (animSprite != null && m_EndClipId >= 0 && m_EndClipId < animSprite.AnimationData.AnimationClips.Count)
        {
            animSprite.m_AnimationCompleteDelegate = OnEndAnimationCompleted;
            animSprite.Play(m_EndClipId, false);

            NotifyObservers(eState.CYCLE_COMPLETED);
        }
        else
        {
            OnEndAnimationCompleted(animSprite, m_EndClipId);
        }
    }

    private void OnEndAnimationCompleted(BudgeAnimatedSprite animSprite, int clipId)
    {
        if (m_IsHiddingWhenStopped == true && animSprite != null)
        {
            animSprite.gameObject.SetActive(false);
        }
        NotifyObservers(eState.END_COMPLETED);
    }
    
    #endregion  //Private Functions
}
