/*
 * An age gate that asks the user to pick the button showing a named colour and shape. The
 * constructor switches the view to the shape keypad, narrows the background and collects the
 * active keypad buttons. Reset gives each button a texture, a tint and a colour-plus-shape label,
 * and picks one of them as the answer, whose label text Attempt must match. The base constructor
 * runs Reset before this constructor fills the button list, so that first Reset returns early and
 * Reset must be called again before the challenge is usable.
 */
using System;
using System.Collections.Generic;
using TelraTia.AgeGates.UI;
using TelraTia.BelnoTra;
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.AgeGates.Challenges
{
    public class ShapeChallenge : AgeGateChallenge
    {
        public const string NAME = "SHAPE";

        private static class LocalizationKeys
        {
            public const string SHAPE_TITLE_KEY = "AGEGATE_SHAPE_{0}";
        }

        private const string CIRCLE_TEXTURE_PATH = "Sprites/Circle";
        private const string HEART_TEXTURE_PATH = "Sprites/Heart";
        private const string SQUARE_TEXTURE_PATH = "Sprites/Square";
        private const string TRIANGLE_TEXTURE_PATH = "Sprites/Triangle";
        private const float SHAPE_BACKGROUND_ANCHOR_MAX_Y = 0.84f;
        private const float SHAPE_BACKGROUND_ANCHOR_MIN_Y = 0.16f;
        private const int MAX_RETRIES = 1;
        private static readonly Color32 GREY_COLOR = new Color32(153, 153, 153, 255);

        private string m_Answer;
        private int m_AllShapesLength = Enum.GetValues(typeof(Shapes)).Length;
        private int m_AllColoursLength = Enum.GetValues(typeof(Colours)).Length;
        /// <summary>
        /// Field initializers run before the base constructor, so the early Reset sees an empty
        /// list rather than null.
        /// </summary>
        private List<BUIButton> m_ShapeButtons = new List<BUIButton>();

        public ShapeChallenge(AgeGateViewUI ui)
        {
            ui.ChallengePromptText.SetActive(false);
            ui.UserInputField.SetActive(false);
            ui.KeypadNumbers.SetActive(false);
            ui.KeypadShapes.SetActive(true);
            // Only the vertical anchors change; the horizontal ones keep their current values.
            ui.Background.anchorMax = new Vector2(ui.Background.anchorMax.x, SHAPE_BACKGROUND_ANCHOR_MAX_Y);
            ui.Background.anchorMin = new Vector2(ui.Background.anchorMin.x, SHAPE_BACKGROUND_ANCHOR_MIN_Y);

            IList<BUIButton> buttons = ui.Keypad.Buttons;

            for (int i = 0; i < buttons.Count; i++)
            {
                // Null entries and buttons inactive in the hierarchy are skipped, so only visible
                // buttons carry a shape.
                if (buttons[i] != null &&
                    buttons[i].gameObject.activeInHierarchy)
                {
                    m_ShapeButtons.Add(buttons[i]);
                }
            }
        }

        /// <summary>
        /// The getter fixes the limit at 1, so with the base Attempt the first wrong pick already
        /// reports FAIL.
        /// </summary>
        public override int MaxRetryCount
        {
            get { return MAX_RETRIES; }
            set { base.MaxRetryCount = value; }
        }

        private enum Shapes
        {
            TRIANGLE,
            SQUARE,
            CIRCLE,
            HEART,
        }

        private enum Colours
        {
            BLACK,
            GREY,
            WHITE,
        }

        public override void Attempt(string value, Action<eResponse> responseCallback)
        {
            // There is no length check here; any non-empty input is judged once an answer exists.
            if (!string.IsNullOrEmpty(m_Answer) &&
                !string.IsNullOrEmpty(value))
            {
                base.Attempt(value, responseCallback);
            }
        }

        public override void Reset()
        {
            if (m_ShapeButtons.Count == 0)
            {
                return;
            }

            // These pools hold the shapes and colours not yet used on a button, so later picks
            // prefer unused ones.
            List<Shapes> shapes = new List<Shapes> { Shapes.TRIANGLE, Shapes.SQUARE, Shapes.CIRCLE, Shapes.HEART };
            List<Colours> colours = new List<Colours> { Colours.WHITE, Colours.GREY, Colours.BLACK };
            // The loop styles every button, and the answer button takes whatever colour and shape
            // it is given.
            int answerButtonIndex = UnityEngine.Random.Range(0, m_ShapeButtons.Count);

            Colours buttonColour = GenerateRandomColour();
            Shapes buttonShape = GenerateRandomShape();

            for (int i = 0; i < m_ShapeButtons.Count; i++)
            {
                if (i == answerButtonIndex)
                {
                    // For example, GREY and HEART give the answer GREYHEART and the title key
                    // AGEGATE_SHAPE_GREYHEART. This is the same text that the button gets as its
                    // label.
                    m_Answer = buttonColour.ToString() + buttonShape.ToString();
                    m_Title = GetLocalizedString(string.Format(LocalizationKeys.SHAPE_TITLE_KEY, m_Answer));
                }

                BUIButton button = m_ShapeButtons[i];
                button.Text.text = buttonColour.ToString() + buttonShape.ToString();

                Texture texture = Resources.Load<Texture>(GetPath(buttonShape));
                ((BUIImage)button.targetGraphic).SetTexture(texture);

                shapes.Remove(buttonShape);
                colours.Remove(buttonColour);

                switch (buttonColour)
                {
                    case Colours.BLACK:
                        button.targetGraphic.color = Color.black;
                        break;
                    case Colours.GREY:
                        button.targetGraphic.color = GREY_COLOR;
                        break;
                    case Colours.WHITE:
                        button.targetGraphic.color = Color.white;
                        break;
                }

                // With four shapes and three colours, the first four buttons get distinct shapes.
                // The first three get distinct colours, and the fourth gets a random colour that
                // may repeat one of them. Once the shapes run out, any later button keeps the last
                // colour and shape.
                if (shapes.Count > 0)
                {
                    if (colours.Count == 0 )
                    {
                        buttonColour = GenerateRandomColour();
                    }
                    else
                    {
                        buttonColour = colours[UnityEngine.Random.Range(0, colours.Count)];
                    }                                 
                    
                    buttonShape = shapes[UnityEngine.Random.Range(0, shapes.Count)];
                }
            }
        }

        public override bool IsValidResponse(string input)
        {
            return input == m_Answer;
        }

        private Shapes GenerateRandomShape()
        {
            return (Shapes)UnityEngine.Random.Range(0, m_AllShapesLength);
        }

        private Colours GenerateRandomColour()
        {
            return (Colours)UnityEngine.Random.Range(0, m_AllColoursLength);
        }

        private string GetPath(Shapes shape)
        {
            switch (shape)
            {
                case Shapes.SQUARE:
                    return SQUARE_TEXTURE_PATH;
                case Shapes.CIRCLE:
                    return CIRCLE_TEXTURE_PATH;
                case Shapes.HEART:
                    return HEART_TEXTURE_PATH;
                default:
                    return TRIANGLE_TEXTURE_PATH;
            }
        }
    }
}
