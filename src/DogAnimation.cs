/*
 * Plays a dog clip sequence on a Unity Animation: an optional intro, then clips picked at random
 * from a list, then an optional outro, then a one-shot completion callback. Play starts the
 * sequence, and Update moves it on each frame once the current clip has stopped playing, doing
 * nothing while the game is paused. Each phase method first sets the state to NONE and falls
 * through to the next phase when its clip is missing, so a dog with no usable clips reaches the
 * callback at once. The sound for the chosen clip goes to observers as an eSFXType, at once or
 * after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

public class DogAnimation : Subject {
    public enum eSFXType : int {
        NONE = 0,
        BARK,
        LICKING_LIPS,
        TWO_BARKS
    }
    private enum eState : int {
        NONE = 0,
        INTRO,
        ANIMATION,
        OUTRO
    }
    public string m_InAnimation = string.Empty;
    public bool m_InAnimationIsReversed = false;
    public string m_OutAnimation = string.Empty;
    public bool m_OutAnimationIsReversed = false;
    /// <summary>
    /// These three lists run in parallel and share one random index; when the sound lists are
    /// shorter, clips past their end play without sound.
    /// </summary>
    public List<string> m_Animations = new List<string>();
    public List<eSFXType> m_AnimationSFXTypes = new List<eSFXType>();
    public List<float> m_AnimationSFXDelay = new List<float>();
    /// <summary>
    /// A delay is drawn from this range after each clip ends, before the next clip or the outro
    /// starts.
    /// </summary>
    public float m_MinDelayBeforeNextAnimation = 0.0f;
    public float m_MaxDelayBeforeNextAnimation = 0.0f;
    public bool m_IsLoopable = false;
    private Animation m_DogAnimation = null;
    private eState m_State = eState.NONE;
    private DogSpriteController.DogAnimationCompletedDelegate m_OnAnimationCompleted = null;
    /// <summary>
    /// This counts down only while no clip is playing, so the wait begins after the clip finishes.
    /// </summary>
    private float m_CurrentDelayBeforeNextAnimation = 0.0f;
    private StoppableCoroutine m_PlaySFXWithDelayCoroutine = null;

    private void Update() {
        if(PauseManager.Instance.IsPaused) {
            return;
        }
        // Phases change only after the current clip has stopped, so a long clip holds the
        // sequence.
        if(m_DogAnimation != null && m_State != eState.NONE && m_DogAnimation.isPlaying == false) {
            switch(m_State) {
                case eState.INTRO: {
                        PlayAnimation();
                        break;
                    }
                case eState.ANIMATION: {
                        // PlayAnimation sets this to at least Mathf.Epsilon, so it is positive
                        // after every clip; with 0.5 and deltaTime 0.2 it reaches 0.3, then 0.1,
                        // then -0.1 on the third idle frame.
                        if(m_CurrentDelayBeforeNextAnimation > 0) {
                            m_CurrentDelayBeforeNextAnimation -= Time.deltaTime;
                            if(m_CurrentDelayBeforeNextAnimation <= 0.0f) {
                                if(m_IsLoopable) {
                                    PlayAnimation();
                                }
                                else {
                                    PlayOutro();
                                }
                            }
                        }
                        break;
                    }
                case eState.OUTRO: {
                        OnAnimationCompleted();
                        break;
                    }
            }
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        if(m_PlaySFXWithDelayCoroutine != null) {
            m_PlaySFXWithDelayCoroutine.Stop();
            m_PlaySFXWithDelayCoroutine = null;
        }
        m_Animations.Clear();
        m_Animations = null;
        m_DogAnimation = null;
        m_OnAnimationCompleted = null;
    }

    public void Play(Animation dogAnimation, DogSpriteController.DogAnimationCompletedDelegate completedDelegate = null) {
        m_DogAnimation = dogAnimation;
        if(m_DogAnimation != null) {
            m_OnAnimationCompleted = completedDelegate;
            // A call during a running sequence only swaps the Animation and the callback and does
            // not restart the phases.
            if(m_State == eState.NONE) {
                PlayIntro();
            }
        }
    }

    /// <summary>
    /// A forced stop drops the callback and halts at once; a normal stop plays the outro, and the
    /// callback still fires after it. Either way a pending delayed sound is cancelled.
    /// </summary>
    public void Stop(bool forceStop = false) {
        if(m_PlaySFXWithDelayCoroutine != null) {
            m_PlaySFXWithDelayCoroutine.Stop();
            m_PlaySFXWithDelayCoroutine = null;
        }
        if(m_DogAnimation != null && m_State != eState.NONE) {
            if(forceStop) {
                m_OnAnimationCompleted = null;
                m_State = eState.NONE;
                m_CurrentDelayBeforeNextAnimation = 0.0f;
                m_DogAnimation.Stop();
            }
            else {
                PlayOutro();
            }
        }
    }

    private void PlayIntro() {
        m_State = eState.NONE;
        if(m_DogAnimation != null && string.IsNullOrEmpty(m_InAnimation) == false && m_DogAnimation.GetClip(m_InAnimation) != null) {
            m_State = eState.INTRO;
            // For a reversed clip the speed is -1 and time starts at the clip's length, so it runs
            // back to zero.
            m_DogAnimation[m_InAnimation].speed = m_InAnimationIsReversed == false ? 1.0f : -1.0f;
            m_DogAnimation[m_InAnimation].time = m_InAnimationIsReversed == false ? 0.0f : m_DogAnimation[m_InAnimation].length;
            m_DogAnimation.Play(m_InAnimation);
        }
        if(m_State == eState.NONE) {
            PlayAnimation();
        }
    }

    private void PlayAnimation() {
        m_State = eState.NONE;
        if(m_DogAnimation != null && m_Animations.Count > 0) {
            // The integer Random.Range excludes its upper bound, so every index is valid.
            int index = Random.Range(0, m_Animations.Count);
            string animation = m_Animations[index];
            // A null, empty or missing clip name is not retried and leads straight to the outro.
            if(string.IsNullOrEmpty(animation) == false && m_DogAnimation.GetClip(animation) != null) {
                PlaySFX(index);
                m_State = eState.ANIMATION;
                m_DogAnimation.Play(animation);
                // With both delays at 0 this gives Epsilon, so the next step happens on the first
                // frame after the clip ends.
                m_CurrentDelayBeforeNextAnimation = Mathf.Max(Random.Range(m_MinDelayBeforeNextAnimation, m_MaxDelayBeforeNextAnimation), Mathf.Epsilon);
            }
        }
        if(m_State == eState.NONE) {
            PlayOutro();
        }
    }

    private void PlayOutro() {
        m_State = eState.NONE;
        if(m_DogAnimation != null && string.IsNullOrEmpty(m_OutAnimation) == false && m_DogAnimation.GetClip(m_OutAnimation) != null) {
            m_State = eState.OUTRO;
            m_DogAnimation[m_OutAnimation].speed = m_OutAnimationIsReversed == false ? 1.0f : -1.0f;
            m_DogAnimation[m_OutAnimation].time = m_OutAnimationIsReversed == false ? 0.0f : m_DogAnimation[m_OutAnimation].length;
            m_DogAnimation.Play(m_OutAnimation);
        }
        if(m_State == eState.NONE) {
            OnAnimationCompleted();
        }
    }

    /// <summary>
    /// The callback is cleared before calling so it fires at most once per Play, and a callback
    /// that plays again keeps its new one.
    /// </summary>
    private void OnAnimationCompleted() {
        m_State = eState.NONE;
        if(m_OnAnimationCompleted != null) {
            DogSpriteController.DogAnimationCompletedDelegate onAnimationCompleted = m_OnAnimationCompleted;
            m_OnAnimationCompleted = null;
            onAnimationCompleted();
        }
    }

    private void PlaySFX(int index) {
        // A delayed sound still pending from the previous clip is cancelled, so it cannot play
        // over the new one.
        if(m_PlaySFXWithDelayCoroutine != null) {
            m_PlaySFXWithDelayCoroutine.Stop();
            m_PlaySFXWithDelayCoroutine = null;
        }
        if(index < m_AnimationSFXTypes.Count && m_AnimationSFXTypes[index] != eSFXType.NONE) {
            eSFXType sfxType = m_AnimationSFXTypes[index];
            // A missing or non-positive delay plays the sound at once.
            if(index < m_AnimationSFXDelay.Count && m_AnimationSFXDelay[index] > 0.0f) {
                m_PlaySFXWithDelayCoroutine = this.StartStoppableCoroutine(PlaySFXWithDelay(sfxType, m_AnimationSFXDelay[index]), true);
            }
            else {
                NotifyObservers(sfxType);
            }
        }
    }

    private IEnumerator PlaySFXWithDelay(eSFXType sfxType, float delay) {
        yield return new WaitForSeconds(delay);
        NotifyObservers(sfxType);
    }
}
