/*
 * Plays a two-stage effect: first smoke, then speed lines that start from an animation event in
 * the smoke clip. While playing, the lines container sits under an anchor the caller passes in.
 * PlayRunAway starts a coroutine that may wait SMOKE_DELAY seconds before showing the smoke.
 * PlayRunBack skips the smoke and plays the lines at once. Both call Stop first, which cancels the
 * pending coroutine, clears sprite delegates, hides both sprites and moves the lines container
 * back under this object. Each sprite hides itself when its clip completes.
 */
using System.Collections;
using UnityEngine;
using TelraTia.Extensions;

public class RunAndCatchSmokeAnimation : MonoBehaviour
{
    /// <summary>
    /// Seconds PlayRunAway waits before the smoke appears when withDelay is true.
    /// </summary>
    private const float SMOKE_DELAY = 0.2f;

    public BudgeAnimatedSprite m_Smoke;
    public GameObject m_LinesContainer;

    private BudgeAnimatedSprite m_Lines;
    /// <summary>
    /// Handle to the delayed-start coroutine, kept so Stop can cancel it; if Stop runs during the
    /// wait, the smoke never plays.
    /// </summary>
    private StoppableCoroutine       m_DelayAnimation;

    // Unity methods ----------------------------------------------------------------

    private void Awake()
    {
        if (m_LinesContainer != null)
        {
            // The lines sprite is looked up among the container's children, so it is null when the
            // container holds no such sprite.
            m_Lines = m_LinesContainer.GetComponentInChildren<BudgeAnimatedSprite>();
        }

        // Calling Stop here starts both sprites hidden and the lines container parented under this
        // object.
        Stop();
    }

    private void OnDestroy()
    {
        // Ensures that when we add and remove the RunAndCatch to the different levels, we don't accumulate a load
        // of redundant GameObjects (or Game Assets).
        if (m_Smoke != null)
        {
            Destroy(m_Smoke.gameObject);

            m_Smoke = null;
        }

        if (m_LinesContainer != null)
        {
            // The lines container may be parented under an anchor elsewhere, so destroying this
            // object alone would leave it behind; it is destroyed explicitly.
            Destroy(m_LinesContainer.gameObject);

            m_LinesContainer = null;
        }

        if (m_DelayAnimation != null)
        {
            m_DelayAnimation.Stop();
            m_DelayAnimation = null;
        }

        m_Lines          = null;
        m_LinesContainer = null;
    }

    // ------------------------------------------------------------------------------

    // Public methods ---------------------------------------------------------------

    public void FlipLines(bool flipped = false)
    {
        // Without lines there is nothing to flip.
        if (m_Lines == null)
        {
            return;
        }

        Vector3 scale = m_Lines.transform.localScale;

        // Sets the x scale to exactly plus or minus one, discarding any earlier magnitude: a local
        // scale of (2, 1, 1) with flipped true becomes (-1, 1, 1).
        scale.x = flipped ? -1 : 1;

        m_Lines.transform.localScale = scale;
    }

    // Called when the narwhal runs away #song #enemy
    public void PlayRunAway(Transform linesParentAnchor, bool withDelay = true)
    {
        Stop();

        m_DelayAnimation = this.StartStoppableCoroutine(PlaySmokeWithDelay(linesParentAnchor, withDelay));
    }

    // Called when the narwhal runs back #song #enemy
    public void PlayRunBack(Transform linesParentAnchor)
    {
        Stop();

        if (linesParentAnchor != null && m_LinesContainer != null && m_Lines != null)
        {
            m_LinesContainer.transform.parent = linesParentAnchor;
            // Zeroes x and y so the lines sit on the anchor, while keeping the container's own z.
            m_LinesContainer.transform.localPosition = new Vector3(0, 0, m_LinesContainer.transform.localPosition.z);

            m_Lines.gameObject.SetActive(true);
            m_Lines.m_AnimationCompleteDelegate = OnAnimationCompleted;
            m_Lines.Play();
        }
    }

    public void Stop()
    {
        if (m_DelayAnimation != null)
        {
            m_DelayAnimation.Stop();
            m_DelayAnimation = null;
        }

        if (m_Smoke != null)
        {
            m_Smoke.m_AnimationEventDelegate    = null;
            m_Smoke.m_AnimationCompleteDelegate = null;

            m_Smoke.Stop();
            m_Smoke.gameObject.SetActive(false);

            m_Smoke.transform.localPosition = new Vector3(0, 0, m_Smoke.transform.localPosition.z);
        }

        if (m_LinesContainer != null && m_Lines != null)
        {
            m_Lines.m_AnimationCompleteDelegate = null;

            m_Lines.Stop();
            m_Lines.gameObject.SetActive(false);

            // Moving the container back under this object undoes the reparenting done while
            // playing.
            m_LinesContainer.transform.parent = transform;
            m_LinesContainer.transform.localPosition = new Vector3(0, 0, m_LinesContainer.transform.localPosition.z);
        }
    }

    // ------------------------------------------------------------------------------

    // Private methods --------------------------------------------------------------

    private void OnSmokeLinesEvent(BudgeAnimatedSprite animSprite, BudgeSpriteAnimationClip clip, BudgeSpriteAnimationFrame frame, int frameNum)
    {
        // Clearing the event delegate means the lines start only on the first event the smoke clip
        // raises per play.
        animSprite.m_AnimationEventDelegate = null;

        if (m_Lines != null)
        {
            m_Lines.gameObject.SetActive(true);
            m_Lines.m_AnimationCompleteDelegate = OnAnimationCompleted;
            m_Lines.Play();
        }
    }

    private void OnAnimationCompleted(BudgeAnimatedSprite animSprite, int clipId)
    {
        // Clearing the completion delegate before hiding keeps it from firing again for this
        // sprite until a play method sets it anew.
        animSprite.m_AnimationCompleteDelegate = null;

        if (animSprite != null)
        {
            animSprite.gameObject.SetActive(false);
        }
    }

    private IEnumerator PlaySmokeWithDelay(Transform linesParentAnchor, bool withDelay)
    {
        if (withDelay)
        {
            yield return new WaitForSeconds(SMOKE_DELAY);
        }

        // With a null anchor or no smoke, nothing plays and the lines container stays where Stop
        // left it.
        if (linesParentAnchor != null && m_Smoke != null)
        {
            // Without lines the smoke plays alone.
            if (m_LinesContainer != null)
            {
                m_LinesContainer.transform.parent = linesParentAnchor;
                m_LinesContainer.transform.localPosition = new Vector3(0, 0, m_LinesContainer.transform.localPosition.z);
            }

            m_Smoke.gameObject.SetActive(true);
            m_Smoke.m_AnimationCompleteDelegate = OnAnimationCompleted;
            m_Smoke.m_AnimationEventDelegate = OnSmokeLinesEvent;
            m_Smoke.Play();
        }
    }

    // ------------------------------------------------------------------------------
}
