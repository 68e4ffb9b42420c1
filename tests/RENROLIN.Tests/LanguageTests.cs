/*
 * Checks that ic_language switches the app between French and English, with its image showing the
 * other language, and that a later start keeps the choice.
 */
using Xunit;
using static RENROLIN.Tests.Harness;

namespace RENROLIN.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void LanguageButtonSwitchesTheAppAndTheNextStartKeepsIt()
        {
            var harness = new Harness();
            Assert.Contains("ic_language: [image gbr]", harness.Start());

            var screen = Tap("ic_language");
            Assert.Contains("ic_language: [image fra]", screen);
            Assert.Contains("   0. ic_home.png | Home\n   1. ic_oop.png | Order of play\n", screen);
            Assert.Contains("txt_title: Home", Title(screen));
            Assert.Contains("txt_dayNoText: Saturday 12 December", Page(screen));
            Assert.Contains("  == Men's singles ==", Select("ListViewMenu", 4));

            // Reusing harness.Settings points XDG_DATA_HOME at the same folder, so this start
            // finds the saved English; a new folder starts in French.
            screen = new Harness(harness.Settings).Start();
            Assert.Contains("   0. ic_home.png | Home\n", screen);
            Assert.Contains("   0. Men's singles - Semi-final | Finished | Lucas Martin  | ", Select("ListViewMenu", 1));

            // A second tap switches back to French.
            screen = Tap("ic_language");
            Assert.Contains("ic_language: [image gbr]", screen);
            Assert.Contains("   0. ic_home.png | Accueil\n", screen);
        }
    }
}
