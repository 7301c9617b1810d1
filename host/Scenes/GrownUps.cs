// The start's builders for the grown-ups' screens: the age gate, the settings screen and the
// dialog that DialogBuilder opens (the rate prompt, the reset confirmation).
using System.Collections.Generic;
using TelraTia.AgeGates;
using TelraTia.AgeGates.UI;
using TelraTia.BelnoTra;
using TelraTia.BelnoTra.Views.Dialogs;
using TelraTia.Settings.ButtonEffects;
using TelraTia.Settings.Views;
using TelraTia.Settings.Views.Sections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each builder runs when the game loads the scene of that name; Register calls this once
        /// at start, before the first scene loads.
        /// </summary>
        private static void RegisterGrownUps()
        {
            SceneManager.Register("AgeGate", BuildAgeGate);
            SceneManager.Register("Settings", BuildSettings);
            SceneManager.Register("Dialog", BuildDialog);
        }

        /// <summary>
        /// A BelnoTra button: an image with a label that takes no taps itself, and the kit's press
        /// and release sounds.
        /// </summary>
        private static BUIButton BUIButton(string name, Transform parent, Vector2 position, Vector2 size, string label)
        {
            // The button's sprite is looked up by its own name under UI/GrownUps, so "Key5" loads
            // UI/GrownUps/Key5.
            RectTransform rt = Build.Rect(name, parent, position, size);
            rt.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("UI/GrownUps/" + name);
            // The label ignores raycasts, so a tap on the text reaches the button's image instead.
            Build.Text("Label", rt, Vector2.zero, label).raycastTarget = false;
            BUIButton button = rt.gameObject.AddComponent<BUIButton>();
            // The sound effect sits on the same object as the button, and each clip is loaded by
            // its path.
            var sound = rt.gameObject.AddComponent<SoundButtonEffect>();
            sound.PressedSoundEffect = Resources.Load<AudioClip>("Audio/SFX/UI/ButtonPressed");
            sound.ReleasedSoundEffect = Resources.Load<AudioClip>("Audio/SFX/UI/ButtonReleased");
            return button;
        }

        /// <summary>
        /// The age gate over the screen: its texts, the number keypad and the shape keypad (shown
        /// by the shape challenge), the close button and the backdrop that closes it too.
        /// </summary>
        private static void BuildAgeGate()
        {
            // Sorting order 50 puts the age gate above the dialog (45) and the settings screen
            // (40).
            RectTransform root = Overlay("AgeGate", 50);
            var ui = root.gameObject.AddComponent<AgeGateViewUI>();
            AgeGate gate = root.gameObject.AddComponent<AgeGate>();
            // The view, the gate and its UI share the root object. Their non-public references go
            // through Build.Set, which searches the field's name up the base types and throws
            // MissingFieldException if no type declares it.
            Build.Set(root.gameObject.AddComponent<TelraTia.AgeGates.AgeGateView>(), "m_AgeGate", gate);
            Build.Set(gate, "m_AgeGateViewUI", ui);
            root.gameObject.AddComponent<AgeGateEventSystemInitializer>();

            // The backdrop is created before the background, so it is the earlier sibling and lies
            // behind it. A tap on the panel reaches the panel's buttons; a tap anywhere else lands
            // on this full-screen close button.
            BUIButton backdrop = BUIButton("AgeGateBackdrop", root, Vector2.zero, new Vector2(1280f, 720f), string.Empty);
            ui.Background = Build.Rect("Background", root, Vector2.zero, new Vector2(900f, 640f));
            ui.Background.gameObject.AddComponent<Image>();
            Build.Set(ui, "m_FullScreenCloseButton", backdrop);
            Build.Set(ui, "m_CloseButton", BUIButton("AgeGateClose", ui.Background, new Vector2(400f, 270f), new Vector2(80f, 80f), "X"));
            Build.Set(ui, "m_Title", Build.Text("AgeGateTitle", ui.Background, new Vector2(0f, 270f), string.Empty));
            Build.Set(ui, "m_ChallengeMessage", Build.Text("AgeGateMessage", ui.Background, new Vector2(0f, 220f), "For grown-ups").gameObject);
            ui.ChallengePromptText = Build.Text("AgeGatePrompt", ui.Background, new Vector2(0f, 160f), string.Empty).gameObject;
            ui.UserInputField = Build.Text("AgeGateInput", ui.Background, new Vector2(0f, 100f), string.Empty).gameObject;
            Build.Set(ui, "m_LeavingAppDisclaimer", Build.Text("AgeGateLeaving", ui.Background, new Vector2(0f, -290f), "You are about to leave the app").gameObject);

            // Numbers and Shapes fill the same 360x320 area under the keypad; only one of them is
            // active at a time.
            ui.Keypad = Build.Rect("Keypad", ui.Background, new Vector2(0f, -100f), new Vector2(360f, 320f)).gameObject.AddComponent<AgeGateKeypad>();
            ui.KeypadNumbers = Build.Rect("Numbers", ui.Keypad.transform, Vector2.zero, new Vector2(360f, 320f)).gameObject;
            ui.KeypadShapes = Build.Rect("Shapes", ui.Keypad.transform, Vector2.zero, new Vector2(360f, 320f)).gameObject;
            var buttons = new List<BUIButton>();
            for (int digit = 0; digit < 10; digit++)
            {
                // Digits 1 to 9 take slots 0 to 8 in rows of three, and 0 takes slot 10. For
                // example, digit 5 is slot 4, which is column 1, row 1, giving (0, 40). Digit 0's
                // explicit (0, -120) is the same point its slot would give (column 1, row 3).
                int slot = digit == 0 ? 10 : digit - 1;
                var position = digit == 0 ? new Vector2(0f, -120f) : new Vector2(-120f + 120f * (slot % 3), 120f - 80f * (slot / 3));
                buttons.Add(BUIButton("Key" + digit, ui.KeypadNumbers.transform, position, new Vector2(100f, 70f), digit.ToString()));
            }
            // The four shapes sit in one row at x = -180, -60, 60 and 180.
            for (int shape = 1; shape <= 4; shape++)
            {
                BUIButton button = BUIButton("Shape" + shape, ui.KeypadShapes.transform, new Vector2(-180f + 120f * (shape - 1), 0f), new Vector2(100f, 100f), string.Empty);
                // Unity allows one Graphic per object, so the Image must be gone at once, not at
                // frame end, before BUIImage is added as the target graphic.
                Object.DestroyImmediate(button.GetComponent<Image>());
                button.targetGraphic = button.gameObject.AddComponent<BUIImage>();
                button.Text.gameObject.SetActive(false);
                buttons.Add(button);
            }
            // The shape keypad starts hidden, so the number keypad is what shows first.
            ui.KeypadShapes.SetActive(false);
            // The list holds the digits 0 to 9 at indices 0 to 9, then the shapes 1 to 4 at
            // indices 10 to 13.
            Build.Set(ui.Keypad, "m_Buttons", buttons);
        }

        /// <summary>
        /// The settings screen: the voice-over switch, reset, the help, privacy and agreement pages,
        /// the credits, and the close button.
        /// </summary>
        private static void BuildSettings()
        {
            // The settings screen is the lowest of the three overlays, at order 40.
            RectTransform root = Overlay("Settings", 40);
            root.gameObject.AddComponent<Image>();
            var view = root.gameObject.AddComponent<SettingsView>();
            Build.Text("SettingsTitle", root, new Vector2(0f, 320f), "Settings");
            // The close button's effect is given its action as the string "CLOSE".
            Build.Set(BUIButton("SettingsClose", root, new Vector2(580f, 320f), new Vector2(80f, 80f), "X").gameObject.AddComponent<FlowActionButtonEffect>(), "m_Action", "CLOSE");

            // The rows are 80 pixels high, centred 90 apart from y = 200 down to y = -160; the
            // 100-pixel credits row follows at y = -260.
            RectTransform content = Build.Rect("Content", root, new Vector2(0f, 0f), new Vector2(800f, 600f));
            Build.Set(view, "m_Content", content.gameObject);
            RectTransform voiceovers = Build.Rect("Row00", content, new Vector2(0f, 200f), new Vector2(800f, 80f));
            Build.Text("VoiceoversLabel", voiceovers, new Vector2(-200f, 0f), "Voice-overs");
            RectTransform toggle = Build.Rect("VoiceoversSwitch", voiceovers, new Vector2(200f, 0f), new Vector2(120f, 60f));
            toggle.gameObject.AddComponent<Image>();
            // The switch component lives on the switch rectangle, and the row's section holds the
            // reference to it.
            Build.Set(voiceovers.gameObject.AddComponent<VoiceoversSection>(), "m_ToggleSwitch", toggle.gameObject.AddComponent<BUIToggleSwitch>());

            BUIButton("Reset", Build.Rect("Row01", content, new Vector2(0f, 110f), new Vector2(800f, 80f)), Vector2.zero, new Vector2(300f, 70f), "Reset").gameObject.AddComponent<ResetButtonEffect>();
            PageButton<HelpAndFaqOpenUrlButtonEffect>("Help", "Row02", content, 20f, "https://example.com/help");
            PageButton<PrivacyPolicyButtonEffect>("Privacy", "Row03", content, -70f, "https://example.com/privacy");
            PageButton<UserAgreementButtonEffect>("Agreement", "Row04", content, -160f, "https://example.com/terms");
            // The Credits component is handed the Text on its own object as its m_Text.
            Text credits = Build.Text("Credits", Build.Rect("Row05", content, new Vector2(0f, -260f), new Vector2(800f, 100f)), Vector2.zero, string.Empty);
            Build.Set(credits.gameObject.AddComponent<Credits>(), "m_Text", credits);
        }

        /// <summary>
        /// A full-screen overlay's root: its canvas at that sorting order, with a blocker keeping taps
        /// from what is behind it.
        /// </summary>
        private static RectTransform Overlay(string name, int sortingOrder)
        {
            // Build.Canvas also creates an EventSystem when none is current, so the first overlay
            // that is built supplies one.
            Canvas canvas = Build.Canvas(name + "Canvas");
            // The blocker is created at the scene root, not under the canvas, as a touch-taking
            // collider in front of the world.
            Build.TouchBlocker(null);
            canvas.sortingOrder = sortingOrder;
            // The root is 1280x720, the screen size the GUI camera is set up for.
            return Build.Rect(name, canvas.transform, new Vector2(640f, 360f), new Vector2(1280f, 720f));
        }

        /// <summary>A settings row whose button opens a document's page.</summary>
        private static void PageButton<T>(string name, string row, Transform content, float y, string url) where T : OpenUrlButtonEffect
        {
            // The button's label repeats its name, and its sprite is loaded from that same name.
            BUIButton button = BUIButton(name, Build.Rect(row, content, new Vector2(0f, y), new Vector2(800f, 80f)), Vector2.zero, new Vector2(300f, 70f), name);
            // T derives from OpenUrlButtonEffect, so Build.Set still finds m_Url when a base type
            // declares it.
            Build.Set(button.gameObject.AddComponent<T>(), "m_Url", url);
        }

        /// <summary>
        /// The dialog over the settings screen and under the age gate: its backdrop keeping taps
        /// from what is behind it, title, message, and the confirm, cancel and close buttons.
        /// </summary>
        private static void BuildDialog()
        {
            // Order 45 places the dialog above the settings screen and below the age gate.
            RectTransform root = Overlay("Dialog", 45);
            root.gameObject.AddComponent<Image>();
            var view = root.gameObject.AddComponent<BUIDialogView>();
            RectTransform panel = Build.Rect("DialogPanel", root, Vector2.zero, new Vector2(800f, 480f));
            panel.gameObject.AddComponent<Image>();
            // The title and message start empty, and the confirm and cancel buttons have no label
            // text.
            Build.Set(view, "m_Title", Build.Text("DialogTitle", panel, new Vector2(0f, 160f), string.Empty));
            Build.Set(view, "m_Message", Build.Text("DialogMessage", panel, new Vector2(0f, 40f), string.Empty));
            Build.Set(view, "m_ConfirmButton", BUIButton("DialogConfirm", panel, new Vector2(180f, -160f), new Vector2(260f, 80f), string.Empty));
            Build.Set(view, "m_CancelButton", BUIButton("DialogCancel", panel, new Vector2(-180f, -160f), new Vector2(260f, 80f), string.Empty));
            Build.Set(view, "m_CloseButton", BUIButton("DialogClose", panel, new Vector2(360f, 200f), new Vector2(80f, 80f), "X"));
        }
    }
}
