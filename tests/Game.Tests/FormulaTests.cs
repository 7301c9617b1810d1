/*
 * Tests the formula code without starting the game: per-level values from a progression file, and
 * the expression evaluator's arithmetic when the thread culture writes decimals differently.
 */
using System.Globalization;
using System.Threading;
using TelraTia;
using TelraTia.Math;
using Xunit;

namespace Game.Tests
{
    public class FormulaTests
    {
        [Fact]
        public void ProgressionFileGivesValuesPerLevel()
        {
            var calculator = new ProgressionCalculator();
            calculator.LoadEquationFile("Progression/Puppies");

            // Levels 0 to 2 rise by 2.5 each but level 4 gives 30, so the file's formula does not
            // grow evenly with level, and speed falls from 4 to 1.
            Assert.Equal(2.5f, calculator.GetValue("treats", 0));
            Assert.Equal(5f, calculator.GetValue("treats", 1));
            Assert.Equal(7.5f, calculator.GetValue("treats", 2));
            Assert.Equal(30f, calculator.GetValue("treats", 4));
            Assert.Equal(4f, calculator.GetValue("speed", 1));
            Assert.Equal(1f, calculator.GetValue("speed", 2));
        }

        [Fact]
        public void EvaluatorReadsDecimalsWhateverTheCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes decimals with a comma, so "2.5" must still read as two and a
            // half.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(5f, MathEvaluator.EvaluateEquation("2.5 * 2"));
                // ^ is a power here: (1 - 2) cubed is -1.
                Assert.Equal(-1f, MathEvaluator.EvaluateEquation("(1 - 2) ^ 3"));
                // Multiplication binds first: 1 + 6 = 7, not 9.
                Assert.Equal(7f, MathEvaluator.EvaluateEquation("1 + 2 * 3"));
                Assert.Equal(2f, MathEvaluator.EvaluateEquation("(1 + 2) - 1"));
            }
            finally
            {
                // Put back in finally so a failed assert does not leave later tests on this thread
                // in German culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
