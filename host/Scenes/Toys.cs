// The start's builders for the toys activity: its scene, the toys and their hints. A toy is drawn
// in pixels: its root is scaled to the launch camera's units (10 units for 720 pixels).
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Converts toy art measured in pixels into world units: 720 pixels give 10 units, so a
        /// 200-pixel width is about 2.78 units.
        /// </summary>
        private const float PX = 10f / 720f;
        /// <summary>
        /// Every prefab key registered below starts with this folder, for example TOYS +
        /// "Toys/TOY_BALL".
        /// </summary>
        private const string TOYS = "Prefabs/GameScene/ToysActivity/";
        /// <summary>
        /// One constant serves both the music player's path and the clip that BuildJackInTheBox
        /// loads to set its length, so the two name the same sound.
        /// </summary>
        private const string JACK_MUSIC = "SFX/Toys/PP_SFX_Toys_JackInTheBox";

        /// <summary>
        /// Registers the activity's scene and one builder per prefab key; the builders are handed
        /// over as delegates, so registration itself builds nothing.
        /// </summary>
        private static void RegisterToys()
        {
            SceneManager.Register("Toys", BuildToys);
            // The jack-in-the-box builder loads its tune from under "Audio/", the folder
            // registered here.
            Resources.RegisterArtFolder("Audio/", typeof(AudioClip));
            foreach (string hint in new[] { "LineToyHint", "CircularToyHint", "PulseHint" })
            {
                // The foreach variable is a fresh one on each pass, so each delegate keeps its own
                // hint name; each hint is parentless art with a looping "hint" animation.
                Resources.RegisterPrefab(TOYS + hint, () => Animated(Art(hint, null, Vector3.zero, "UI/Toys/" + hint), "hint", true).gameObject.AddComponent<HintAnimation>().gameObject);
            }
            Resources.RegisterPrefab(TOYS + "Toys/TOY_BALL", () => BuildBall("ball"));
            Resources.RegisterPrefab(TOYS + "Toys/TOY_BEACH_BALL", () => BuildBall("beach_ball"));
            Resources.RegisterPrefab(TOYS + "Toys/TOY_STICK", () => BuildThrowable("Stick"));
            Resources.RegisterPrefab(TOYS + "Toys/FRISBEE_TOY", () => BuildThrowable("Frisbee"));
            Resources.RegisterPrefab(TOYS + "Toys/TOY_GUITAR", () =>
            {
                // The collider is 200 by 300 pixels, about 2.78 by 4.17 units under the root's
                // scale.
                var guitar = Toy<ToyGuitarBehaviour>("Guitar", new Vector3(200f, 300f, 10f));
                // The vibration loops until the strum's sound ends.
                Animated(guitar.gameObject, "vibrate", true).playAutomatically = false;
                // The prefab is the pixel-scaled root, not the toy child that Toy returns, so the
                // scale comes with it.
                return guitar.transform.parent.gameObject;
            });
            Resources.RegisterPrefab(TOYS + "Toys/TOY_RADIO", () =>
            {
                var radio = Toy<ToyRadioBehaviour>("Radio", new Vector3(300f, 200f, 10f));
                // The channel change plays once and is kept in the radio's field; with
                // playAutomatically off, it does not start by itself.
                radio.m_RadioAnimation = Animated(radio.gameObject, "change_channel", false);
                radio.m_RadioAnimation.playAutomatically = false;
                Animated(radio.gameObject, "play_music", true);
                return radio.transform.parent.gameObject;
            });
            Resources.RegisterPrefab(TOYS + "Toys/JACK_IN_THE_BOX", BuildJackInTheBox);
            Resources.RegisterPrefab(TOYS + "Toys/SQUISHY_TOY", () => Toy<TappableToyBehaviour>("Squishy", new Vector3(200f, 200f, 10f)).transform.parent.gameObject);
            Resources.RegisterPrefab(TOYS + "Toys/BUTTERFLY_TOY", () => Toy<TappableToyBehaviour>("Butterfly", new Vector3(150f, 150f, 10f)).transform.parent.gameObject);
            Resources.RegisterPrefab(TOYS + "Toys/HUNK_MOBILE", () =>
            {
                var car = Toy<HunkMobileBehaviour>("HunkMobile", new Vector3(300f, 150f, 10f));
                car.m_HunkMobileObject = Art("Car", car.transform, Vector3.zero, "Toys/car");
                Animated(car.m_HunkMobileObject, "drive", false).playAutomatically = false;
                return car.transform.parent.gameObject;
            });
        }

        /// <summary>The toys view: the anchors of the dog (beside the toy or further off) and of the toys.</summary>
        private static void BuildToys()
        {
            var toys = Activity<ToysActivityView>("Toys");
            // The offset anchor sits 5 units right of the toy anchor and 2 units deeper, and it is
            // 2.5 times larger.
            toys.m_OffsetDogAnchor = Build.Object("OffsetDogAnchor", toys.transform, new Vector3(5f, -1.5f, 2f)).transform;
            toys.m_OffsetDogAnchor.localScale = Vector3.one * 2.5f;
            toys.m_ToyAnchor = Build.Object("ToyAnchor", toys.transform, new Vector3(0f, -1.5f, 0f)).transform;
        }

        /// <summary>A tapped toy: its behaviour on a touchable child with a pulse hint, under a root drawn in pixels.</summary>
        private static T Toy<T>(string name, Vector3 size) where T : ToyBehaviour
        {
            GameObject root = Build.Object("Toy" + name);
            root.transform.localScale = Vector3.one * PX;
            var toy = Art(name, root.transform, Vector3.zero, "Toys/" + name).AddComponent<T>();
            toy.gameObject.AddComponent<BoxCollider>().size = size;
            toy.m_IsTouchable = true;
            toy.m_HintType = ToyBehaviour.eHintTypes.PULSE;
            return toy;
        }

        /// <summary>A stick or frisbee: thrown by a swipe to the right; it hovers and has a shadow below.</summary>
        private static GameObject BuildThrowable(string name)
        {
            // Unlike Toy, there is no separate root: the scale goes on the toy's own object, which
            // is also what the prefab returns.
            var toy = Art(name, null, Vector3.zero, "Toys/" + name).AddComponent<ThrowableToyBehaviour>();
            toy.transform.localScale = Vector3.one * PX;
            toy.gameObject.AddComponent<BoxCollider>().size = new Vector3(200f, 40f, 10f);
            toy.m_IsTouchable = true;
            toy.m_HintType = ToyBehaviour.eHintTypes.STRAIGHT;
            toy.m_ShadowTransform = Art("Shadow", toy.transform, new Vector3(0f, -150f, 1f), "Toys/shadow").transform;
            Animated(toy.gameObject, "Hover", true);
            return toy.gameObject;
        }

        /// <summary>
        /// A ball, with the walls that keep it in play (off until it has come in): left (placed
        /// for the tray opened or closed), right and the ground; the zone it comes into; its shadow.
        /// </summary>
        private static GameObject BuildBall(string sprite)
        {
            // The root carries the pixel scale; the ball, safe zone, walls, anchors and shadow are
            // all its children, so every position below is in pixels.
            GameObject root = Build.Object("ToyBall");
            root.transform.localScale = Vector3.one * PX;
            GameObject ball = Build.Object("Ball", root.transform);
            // A blank 100 by 100 texture at 1 pixel per unit, pivoted in the middle, gives a ball
            // 100 local units wide, about 1.39 world units.
            ball.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 100) { name = "Toys/" + sprite }, new Rect(0f, 0f, 100f, 100f), Vector2.one * 0.5f, 1f);
            ball.AddComponent<Rigidbody>().mass = 15f;
            var toy = ball.AddComponent<ToyBallBehaviour>();
            toy.m_IsTouchable = true;
            toy.m_PhysicsMaterial = new PhysicMaterial { bounciness = 0.6f };
            Build.Set(toy, "m_MinBounceYVelocity", 3f);
            // The entry zone is a trigger 1000 by 500 pixels, about 13.9 by 6.9 units, centred 100
            // pixels above the root.
            toy.m_EntrySafeZone = Build.Object<BoxCollider>("SafeZone", root.transform, new Vector3(0f, 100f, 0f));
            ((BoxCollider)toy.m_EntrySafeZone).size = new Vector3(1000f, 500f, 100f);
            toy.m_EntrySafeZone.isTrigger = true;
            // The side walls stand at -570 and 690 pixels, about -7.92 and 9.58 units, and each is
            // 3000 pixels tall; Wall leaves them inactive.
            toy.m_LeftBoundaryObject = Wall("LeftWall", root, new Vector3(-570f, 0f, 0f), new Vector3(100f, 3000f, 100f));
            toy.m_RightBoundaryObject = Wall("RightWall", root, new Vector3(690f, 0f, 0f), new Vector3(100f, 3000f, 100f));
            toy.m_GroundObject = Wall("Ground", root, new Vector3(0f, -250f, 0f), new Vector3(3000f, 100f, 100f));
            toy.m_GroundObject.tag = "Ground";
            // The tray-opened place matches the left wall's starting x of -570; the tray-closed
            // place is 120 pixels further left, at -690, about 1.67 units.
            toy.m_TrayOpenedLeftBoundaryPosition = Build.Object("TrayOpenedLeft", root.transform, new Vector3(-570f, 0f, 0f)).transform;
            toy.m_TrayClosedLeftBoundaryPosition = Build.Object("TrayClosedLeft", root.transform, new Vector3(-690f, 0f, 0f)).transform;
            toy.m_ShadowTransform = Art("BallShadow", root.transform, new Vector3(0f, -195f, 1f), "Toys/shadow").transform;
            return root;
        }

        /// <summary>
        /// Builds a box-collider child of the root at the position and switches it off; it stays
        /// off until something calls SetActive(true) on it.
        /// </summary>
        private static GameObject Wall(string name, GameObject root, Vector3 position, Vector3 size)
        {
            GameObject wall = Build.Object(name, root.transform, position);
            wall.AddComponent<BoxCollider>().size = size;
            wall.SetActive(false);
            return wall;
        }

        /// <summary>The jack-in-the-box: the box, the jack, the crank (its handle right of its centre) and the tune (3 s).</summary>
        private static GameObject BuildJackInTheBox()
        {
            GameObject root = Art("JackInTheBox", null, Vector3.zero, "Toys/box");
            root.transform.localScale = Vector3.one * PX;
            var jack = root.AddComponent<JackInTheBoxBehaviour>();
            jack.m_HintType = ToyBehaviour.eHintTypes.CIRCULAR;
            jack.m_Jack = Art("Jack", root.transform, new Vector3(0f, 150f, -1f), "Toys/jack");
            jack.m_Crank = Art("Crank", root.transform, new Vector3(120f, 0f, -1f), "Toys/crank").AddComponent<CrankingBehaviour>();
            // The crank sits 120 pixels right of the box, and its handle collider is centred 60
            // pixels further right and is 60 wide. It therefore spans 150 to 210 pixels from the
            // box's centre and leaves the crank's own pivot untouchable.
            var handle = jack.m_Crank.gameObject.AddComponent<BoxCollider>();
            handle.center = new Vector3(60f, 0f, 0f);
            handle.size = new Vector3(60f, 60f, 10f);
            jack.m_HintPosition = jack.m_Crank.transform;
            jack.m_MusicPlayer = root.AddComponent<ToysMusicPlayer>();
            jack.m_MusicPlayer.m_MusicSFXPath = JACK_MUSIC;
            // Sets a 3-second length on the clip loaded from the same path that the music player
            // was given.
            Clips.SetLength((AudioClip)Resources.Load("Audio/" + JACK_MUSIC), 3f);
            return root;
        }
    }
}
