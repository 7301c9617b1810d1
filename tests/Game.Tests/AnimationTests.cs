/*
 * The helpers build everything these tests need outside any screen. Clip makes a 30 fps
 * three-frame clip whose sprites load from Resources as the name plus an index, and Sprite puts
 * clips into a new animation data asset on a fresh object with a SpriteRenderer. Shown steps the
 * engine one frame at a time and records the renderer's sprite name after each step. Most tests
 * call Engine.Step directly and destroy what they made before asserting. The voice-over test
 * instead advances time with InProcessGame.Run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The animations that no screen starts: sprite clips by wrap mode, a cycle of intro, loop and
    /// end, an eased tween, a dog's sequences and eyes, the run-away smoke, and the voice-over
    /// window's queue.
    /// </summary>
    public class AnimationTests : InProcessTest
    {
        /// <summary>What the cycle told its observers.</summary>
        public class Heard : IObserver
        {
            /// <summary>
            /// Arguments are kept in the order of notification, so the cycle test can check the
            /// order of the states.
            /// </summary>
            public readonly List<object> m_Args = new List<object>();
            public void OnNotify(ISubject subject, object args) { m_Args.Add(args); }
        }

        /// <summary>A clip of three frames, one a game frame.</summary>
        private static BudgeSpriteAnimationClip Clip(string name, BudgeSpriteAnimationClip.eWrapMode wrapMode)
        {
            // The expected strings assume one frame per Engine.Step at this rate.
            var clip = new BudgeSpriteAnimationClip { m_Name = name, m_FramesPerSecond = 30f, m_WrapMode = wrapMode };
            Sprite[] atlas = { Resources.Load<Sprite>(name + "0"), Resources.Load<Sprite>(name + "1"), Resources.Load<Sprite>(name + "2") };
            // Every frame points into the same three-sprite atlas by index, so a shown name such
            // as "loop1" means frame 1.
            for (int i = 0; i < 3; i++) clip.m_Frames.Add(new BudgeSpriteAnimationFrame { m_SpriteAtlas = atlas, m_SpriteId = i });
            return clip;
        }

        private static BudgeAnimatedSprite Sprite(params BudgeSpriteAnimationClip[] clips)
        {
            var data = ScriptableObject.CreateInstance<BudgeSpriteAnimationData>();
            foreach (BudgeSpriteAnimationClip clip in clips) data.AnimationClips.Add(clip);
            var go = new GameObject("Animated");
            go.AddComponent<SpriteRenderer>();
            BudgeAnimatedSprite sprite = go.AddComponent<BudgeAnimatedSprite>();
            sprite.AnimationData = data;
            return sprite;
        }

        /// <summary>The sprites shown over that many frames, from the one shown now.</summary>
        private static string Shown(BudgeAnimatedSprite sprite, int frames)
        {
            var shown = new List<string>();
            // Records frames + 1 names, the current sprite and then one per step; Shown(sprite, 5)
            // gives six names.
            for (int i = 0; i <= frames; i++)
            {
                if (i > 0) Engine.Step();
                shown.Add(sprite.GetComponent<SpriteRenderer>().sprite.name);
            }
            return string.Join(" ", shown);
        }

        [Fact]
        public void ClipsLoopPingPongAndPlayOnce()
        {
            BudgeAnimatedSprite sprite = Sprite(Clip("loop", BudgeSpriteAnimationClip.eWrapMode.LOOP),
                Clip("pong", BudgeSpriteAnimationClip.eWrapMode.PING_PONG), Clip("once", BudgeSpriteAnimationClip.eWrapMode.ONCE));
            var completed = new List<int>();
            sprite.m_AnimationCompleteDelegate = (animSprite, clipId) => completed.Add(clipId);
            Engine.Step();

            sprite.Play("loop");
            string loop = Shown(sprite, 5);
            sprite.Play("pong");
            string pong = Shown(sprite, 5);
            sprite.Play("once");
            string once = Shown(sprite, 4);
            bool playing = sprite.IsPlaying;
            sprite.AnimationData = null;
            Object.DestroyImmediate(sprite.gameObject);

            // LOOP wraps from 2 back to 0, and PING_PONG turns at both ends. ONCE holds its last
            // frame, stops playing and reports completion once with clip id 2, the index of "once"
            // in AnimationClips.
            Assert.Equal("loop0 loop1 loop2 loop0 loop1 loop2", loop);
            Assert.Equal("pong0 pong1 pong2 pong1 pong0 pong1", pong);
            Assert.Equal("once0 once1 once2 once2 once2", once);
            Assert.False(playing);
            Assert.Equal(new[] { 2 }, completed);
        }

        [Fact]
        public void ACycleChainsItsIntroLoopAndEndThenHides()
        {
            BudgeAnimatedSprite sprite = Sprite(Clip("intro", BudgeSpriteAnimationClip.eWrapMode.ONCE),
                Clip("cycle", BudgeSpriteAnimationClip.eWrapMode.ONCE), Clip("end", BudgeSpriteAnimationClip.eWrapMode.ONCE));
            CycleAnimation cycle = sprite.gameObject.AddComponent<CycleAnimation>();
            cycle.m_Animation = sprite;
            var heard = new Heard();
            cycle.RegisterObserver(heard);
            Engine.Step();

            cycle.Play();
            string shown = Shown(sprite, 4);
            bool cyclePlaying = sprite.IsPlaying;
            shown += " / " + Shown(sprite, 5);
            bool active = sprite.gameObject.activeSelf;
            Object.DestroyImmediate(sprite.gameObject);

            // The second Shown begins with the frame already showing, so cycle1 appears on both
            // sides of the "/". The cycle clip is still playing after four steps even though its
            // wrap mode is ONCE.
            Assert.Equal("intro0 intro1 intro2 cycle0 cycle1 / cycle1 cycle2 end0 end1 end2 end2", shown);
            Assert.True(cyclePlaying);
            // Observers hear the intro, cycle and end completions in that order, and then the
            // object is hidden.
            Assert.Equal(new object[] { CycleAnimation.eState.INTRO_COMPLETED, CycleAnimation.eState.CYCLE_COMPLETED, CycleAnimation.eState.END_COMPLETED }, heard.m_Args);
            Assert.False(active);
        }

        [Fact]
        public void ADogSequenceThatPlaysAnotherWhenDoneHearsThatOneEndToo()
        {
            var dog = new GameObject("Dog");
            Animation animation = dog.AddComponent<Animation>();
            animation.AddClip(Resources.Load<AnimationClip>("Animations/bark"), "bark");
            DogAnimation bark = dog.AddComponent<DogAnimation>();
            bark.m_Animations.Add("bark");
            int ended = 0;
            // The first sequence's end callback plays the same sequence again with a counting
            // callback, and 90 steps are left for both to finish. The test expects that inner end
            // to be heard exactly once.
            bark.Play(animation, () => bark.Play(animation, () => ended++));
            for (int i = 0; i < 90; i++) Engine.Step();
            Object.DestroyImmediate(dog);

            Assert.Equal(1, ended);
        }

        [Fact]
        public void EyesLookFromTheirRestPlaceCallAfterCall()
        {
            DogEyes eyes = new GameObject("Eyes").AddComponent<DogEyes>();
            eyes.transform.position = new Vector3(5f, 0f, 0f);
            eyes.m_LeftEyeRadius = eyes.m_RightEyeRadius = 5f;
            var left = new GameObject("Left");
            var right = new GameObject("Right");
            left.transform.parent = right.transform.parent = eyes.transform;
            left.transform.localPosition = new Vector3(-1f, 0f, 0f);
            right.transform.localPosition = new Vector3(1f, 0f, 0f);
            eyes.LeftEye = left;
            eyes.RightEye = right;

            // Straight above the left eye, 10 away: 0.4 of the radius, upwards.
            eyes.SetEyesLookAtPosition(new Vector3(4f, 10f, 0f));
            // The same target is given twice and the expected place is still 2 up, not 4, so each
            // call offsets the eye from its rest position rather than from where the last call
            // left it.
            eyes.SetEyesLookAtPosition(new Vector3(4f, 10f, 0f));
            Vector3 looking = left.transform.localPosition;
            Object.DestroyImmediate(eyes.gameObject);

            Assert.Equal(-1f, looking.x, 3);
            Assert.Equal(2f, looking.y, 3);
        }

        [Fact]
        public void TheRunAwaySmokePlaysWithoutSpeedLines()
        {
            BudgeAnimatedSprite smoke = Sprite(Clip("smoke", BudgeSpriteAnimationClip.eWrapMode.ONCE));
            RunAndCatchSmokeAnimation runAway = new GameObject("RunAway").AddComponent<RunAndCatchSmokeAnimation>();
            runAway.m_Smoke = smoke;

            // With false as the second argument the run-away should skip the speed lines, and the
            // smoke must be playing one step later.
            runAway.PlayRunAway(runAway.transform, false);
            Engine.Step();
            bool playing = smoke.IsPlaying;
            Object.DestroyImmediate(runAway.gameObject);

            Assert.True(playing);
        }

        [Fact]
        public void AVoiceOverThatTheEndOfTheQueuePlaysIsHeard()
        {
            VOWindow window = PersistantObjetManager.Instance.VOWindow;
            // The first voice-over's completion callback queues the second, and the 3 s wait gives
            // both time to start. The log shows each path under Audio/VO/.
            window.PlayVO("Menu/Menu_Pupcake", true, true, false, () => window.PlayVO("Menu/Menu_Scouty", true, false, false));
            string output = InProcessGame.Run("wait 3");
            // Stops the window so that no voice-over is left playing for later tests.
            window.StopVO(true);

            Assert.Contains("[audio] play Audio/VO/Menu/Menu_Pupcake", output);
            Assert.Contains("[audio] play Audio/VO/Menu/Menu_Scouty", output);
        }

        [Fact]
        public void AQuadTweenStartsSlowAndArrivesOnTime()
        {
            var box = new GameObject("Tweened");
            bool done = false;
            InterpolationAnimation.InterpolateObject(box, new Vector3(10f, 0f, 0f), Vector3.zero, Vector3.one, 1f, InterpolationAnimation.EaseInOutType.Quad, animatedObject => done = true).StartAnimation();
            for (int i = 0; i < 8; i++) Engine.Step();
            float early = box.transform.position.x;
            for (int i = 0; i < 30; i++) Engine.Step();
            float last = box.transform.position.x;
            Object.DestroyImmediate(box);

            // After 8 steps the box must be only 5% to 20% of the way to x = 10, a slow start.
            // After 38 steps in all it must be at 10 to three decimals, with the completion
            // callback run.
            Assert.InRange(early, 0.5f, 2f);
            Assert.Equal(10f, last, 3);
            Assert.True(done);
        }
    }
}
