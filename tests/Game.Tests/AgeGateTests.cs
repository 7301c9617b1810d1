/*
 * Drives the in-process game's age gate as a grown-up would. Gate opens a gate through
 * AgeGateBuilder with callbacks that append their names to a list. It reads field texts out of the
 * "screen" dump, works out the right answer from the prompt, and taps the digit keys. Each test
 * waits 0.1 s for the gate to appear and about 1.1 s after an answer for the feedback to finish.
 * It then checks the feedback text, which callbacks ran and in what order, the logged result line
 * and the scene unload, for each challenge type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TelraTia.AgeGates;
using TelraTia.BelnoTra.Views.Dialogs;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>A grown-up at the age gate of the in-process game: reads its screen and taps its keys.</summary>
    internal static class Gate
    {
        /// <summary>
        /// The index of each word is its digit, so Array.IndexOf turns "seven" into 7.
        /// </summary>
        private static readonly string[] Numbers = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };

        public static string Text(string screen, string name)
        {
            // Matches the field name, a space, a parenthesised position and then text="…", and
            // returns the quoted text. For example, AgeGateInput (640, 300) text="Thank you!"
            // gives Thank you!. When nothing matches, the group's value is the empty string.
            return Regex.Match(screen, name + @" \([^)]*\) text=""([^""]*)""").Groups[1].Value;
        }

        /// <summary>The answer to the prompt on the screen: a multiplication's product, a sequence's digits.</summary>
        public static string Answer(string screen)
        {
            string prompt = Text(screen, "AgeGatePrompt");
            // "7 x 8" gives "56". Any other prompt is split on ", " and each word is mapped to its
            // digit, so "three, one, four" gives "314".
            Match product = Regex.Match(prompt, @"(\d+) x (\d+)");
            return product.Success ? (int.Parse(product.Groups[1].Value) * int.Parse(product.Groups[2].Value)).ToString()
                : string.Concat(prompt.Split(", ").Select(word => Array.IndexOf(Numbers, word)));
        }

        /// <summary>An answer of the same length with its first digit changed.</summary>
        public static string Wrong(string answer)
        {
            // '9' becomes '1' so that the first character stays a digit; any other digit goes up
            // by one. "56" gives "66" and "94" gives "14", so the result always differs from the
            // answer and keeps its length.
            return (answer[0] == '9' ? '1' : (char)(answer[0] + 1)) + answer.Substring(1);
        }

        /// <summary>Taps the keys, then shows the screen.</summary>
        public static string Type(string keys)
        {
            // "56" becomes tap Key5, tap Key6, screen, so the returned output ends with the screen
            // dump taken after typing.
            return InProcessGame.Run(keys.Select(key => "tap Key" + key).Append("screen").ToArray());
        }

        /// <summary>Answers the gate on the screen and waits for it to close.</summary>
        public static string Pass()
        {
            // Waits 0.1 s for the gate to appear, types the computed answer, then waits 1.2 s for
            // the gate to close.
            Type(Answer(InProcessGame.Run("wait 0.1", "screen")));
            return InProcessGame.Run("wait 1.2", "screen");
        }

        /// <summary>Opens a gate as a deep link or the rate prompt does; its callbacks go to the list.</summary>
        public static AgeGateBuilder Show(List<string> calls, AgeGate.eChallengeType type = AgeGate.eChallengeType.DEFAULT, int maxAttempts = 2, bool saveBirthYear = false)
        {
            // Unless the caller says otherwise, the gate is a DEFAULT challenge with two attempts
            // and does not save the birth year.
            var builder = new AgeGateBuilder { ChallengeType = type, MaxAttempts = maxAttempts, SaveBirthYear = saveBirthYear };
            builder.Succeeded += () => calls.Add("Succeeded");
            builder.Failed += () => calls.Add("Failed");
            builder.Cancelled += () => calls.Add("Cancelled");
            builder.ShowAgeGate();
            return builder;
        }
    }

    public class AgeGateTests : InProcessTest
    {
        [Theory]
        [InlineData(AgeGate.eChallengeType.DEFAULT, "Grown-ups only: type these numbers")]
        [InlineData(AgeGate.eChallengeType.MULTIPLICATION, "Grown-ups only: solve this")]
        public void RightAnswerThanksThenSucceeds(AgeGate.eChallengeType type, string title)
        {
            var calls = new List<string>();
            Gate.Show(calls, type);
            string screen = InProcessGame.Run("wait 0.1", "screen");
            Assert.Equal(title, Gate.Text(screen, "AgeGateTitle"));

            string typed = Gate.Type(Gate.Answer(screen));
            Assert.Equal("Thank you!", Gate.Text(typed, "AgeGateInput"));
            // No callback runs while the thank-you text shows; Succeeded comes only once the gate
            // closes after the delay.
            Assert.Empty(calls);

            string closed = InProcessGame.Run("wait 1.1");
            Assert.Equal(new[] { "Succeeded" }, calls);
            // A right first answer is logged with Attempts=0.
            Assert.Contains("Result=SUCCESS, Attempts=0}", closed);
            Assert.Contains("[scene] unloaded AgeGate\n", closed);
        }

        [Fact]
        public void WrongAnswerAsksANewQuestionThenFailsAtTheAllowedAttempts()
        {
            var calls = new List<string>();
            Gate.Show(calls, maxAttempts: 2);
            string screen = InProcessGame.Run("wait 0.1", "screen");
            string wrong = Gate.Wrong(Gate.Answer(screen));

            // The first of two allowed wrong answers asks the user to try again. After the delay
            // the gate shows a different prompt with the input cleared.
            Assert.Equal("Please try again.", Gate.Text(Gate.Type(wrong), "AgeGateInput"));
            string again = InProcessGame.Run("wait 1.1", "screen");
            Assert.NotEqual(Gate.Text(screen, "AgeGatePrompt"), Gate.Text(again, "AgeGatePrompt"));
            Assert.Equal(string.Empty, Gate.Text(again, "AgeGateInput"));
            Assert.Empty(calls);

            // The second wrong answer uses up the attempts. The gate says it is not right, calls
            // Failed and logs Attempts=2.
            Assert.Equal("Sorry, that is not right.", Gate.Text(Gate.Type(Gate.Wrong(Gate.Answer(again))), "AgeGateInput"));
            string closed = InProcessGame.Run("wait 1.1");
            Assert.Equal(new[] { "Failed" }, calls);
            Assert.Contains("Result=FAILED, Attempts=2}", closed);
            Assert.Contains("[scene] unloaded AgeGate\n", closed);
        }

        [Fact]
        public void CloseButtonCancelsAndLeavesTheViewUnderneathOpen()
        {
            // A dialog is opened first so that the gate sits on top of it.
            new DialogBuilder { MessageText = "Underneath" }.ShowDialog();
            InProcessGame.Run("wait 0.1");
            var calls = new List<string>();
            Gate.Show(calls);

            string closed = InProcessGame.Run("wait 0.1", "tap AgeGateClose", "wait 0.5", "screen");

            Assert.Equal(new[] { "Cancelled" }, calls);
            Assert.Contains("Result=CANCELLED", closed);
            Assert.DoesNotContain("unloaded Dialog", closed);
            Assert.Equal("Underneath", Gate.Text(closed, "DialogMessage"));
            // The dialog was still open, and closing it now unloads it.
            Assert.Contains("[scene] unloaded Dialog\n", InProcessGame.Run("tap DialogClose", "wait 0.5"));
        }

        [Fact]
        public void BirthYearGateRefusesTooYoungAndOlderThanConfiguredThenTakesAGrownUp()
        {
            var calls = new List<string>();
            Gate.Show(calls, AgeGate.eChallengeType.BIRTH_YEAR, maxAttempts: 3);
            // With three attempts, ages 13 and 101 are refused and 14 is accepted, all counted
            // back from the current year.
            int year = DateTime.Now.Year;

            Assert.Equal("Grown-ups only: enter your year of birth", Gate.Text(InProcessGame.Run("wait 0.1", "screen"), "AgeGateTitle"));
            Assert.Equal("Please try again.", Gate.Text(Gate.Type((year - 13).ToString()), "AgeGateInput"));
            InProcessGame.Run("wait 1.1");
            Assert.Equal("Please try again.", Gate.Text(Gate.Type((year - 101).ToString()), "AgeGateInput"));
            InProcessGame.Run("wait 1.1");
            Assert.Equal("Thank you!", Gate.Text(Gate.Type((year - 14).ToString()), "AgeGateInput"));
            InProcessGame.Run("wait 1.1");
            Assert.Equal(new[] { "Succeeded" }, calls);
        }

        [Fact]
        public void MixedAudienceBirthYearTakesAChildAndSavesTheYearAndUnderAgeStatus()
        {
            var calls = new List<string>();
            Gate.Show(calls, AgeGate.eChallengeType.BIRTH_YEAR, saveBirthYear: true);
            // A six-year-old is accepted when the birth year is saved.
            int year = DateTime.Now.Year - 6;
            InProcessGame.Run("wait 0.1");

            Assert.Equal("Thank you!", Gate.Text(Gate.Type(year.ToString()), "AgeGateInput"));
            InProcessGame.Run("wait 1.1");

            Assert.Equal(new[] { "Succeeded" }, calls);
            // Both loads pass a default, 0 and false, so a key that was never saved would fail
            // these checks.
            Assert.Equal(year, SaveManager.Instance.Load(AgeGate.BIRTHYEAR_SAVE_KEY, 0));
            Assert.True(SaveManager.Instance.Load(AgeGate.UNDERAGE_SAVE_KEY, false));
        }

        [Fact]
        public void ShapeGateFailsAtTheFirstWrongShape()
        {
            var calls = new List<string>();
            Gate.Show(calls, AgeGate.eChallengeType.SHAPE);
            string screen = InProcessGame.Run("wait 0.1", "screen");
            // The last word of the title names the shape to tap; "… circle" gives circle.
            string shape = Gate.Text(screen, "AgeGateTitle").Split(' ').Last();
            // Finds the first ShapeN element whose sprite name does not begin with that shape,
            // ignoring case. A sprite called "circle2" is also skipped, because the lookahead
            // tests only the prefix.
            string other = Regex.Match(screen, @"(Shape\d) \([^)]*\) sprite=(?!" + shape + ")", RegexOptions.IgnoreCase).Groups[1].Value;

            InProcessGame.Run("tap " + other, "wait 1.1");

            // One wrong shape ends the gate with Failed, even though the default allows two
            // attempts.
            Assert.Equal(new[] { "Failed" }, calls);
        }
    }
}
