/*
 * Drives the app through the test Harness to check the Joueurs screen: the player list grouped by
 * event, a player's page with their matches grouped by event, and the way back from a match, from
 * the ATP link and from the page itself. Each test starts a fresh Harness, selects rows and taps
 * controls, and checks the returned screen text by substring.
 */
using System;
using RENROLIN.Utils;
using Xunit;
using static RENROLIN.Tests.Harness;

namespace RENROLIN.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// Builds the expected age from a birth date with MyUtils.CalculateAge, so no age is
        /// written into the assertions as a fixed number.
        /// </summary>
        static int Age(int year, int month, int day) => MyUtils.CalculateAge(new DateTime(year, month, day));

        [Fact]
        public void PlayersByEventLeadToEachPlayersPageAndMatches()
        {
            new Harness().Start();
            // Menu entry 4 is Joueurs, as the menu order checked in StartTests shows. List rows
            // are numbered across event headings, so Martin is row 2 and Dubois is row 5 even
            // though he heads the Double messieurs section.
            var page = Page(Select("ListViewMenu", 4));

            Assert.Contains("  == Simple messieurs ==\n   0. http://127.0.0.1/services/photos/garcia.png | Garcia | Pablo | ATP 40  | "
                + $"{Age(2001, 7, 30)} ans | http://127.0.0.1/services/flags/ESP.png | ESP\n", page);
            Assert.Contains("   2. http://127.0.0.1/services/photos/martin.png | Martin | Lucas | ATP 12 [1] | ", page);
            Assert.Contains("   4. http://127.0.0.1/services/photos/rossi.png | Rossi | Marco | ATP   | ", page);
            Assert.Contains("  == Double messieurs ==\n   5. http://127.0.0.1/services/photos/dubois.png | Dubois | Hugo | [1] | ", page);

            page = Page(Select("playerList", 2));
            Assert.Contains("img_player: [image http://127.0.0.1/services/photos/martin.png]\ntxt_surname: Martin\ntxt_firstname: Lucas\n"
                + $"txt_rank: ATP 12 [1]\ntxt_age: {Age(1998, 3, 14)} ans\nimg_country: [image http://127.0.0.1/services/flags/FRA.png]\ntxt_country: FRA\n", page);
            Assert.Contains("  == Simple messieurs ==\n   0. Simple messieurs - Finale | 14:00 | Lucas Martin  | Marco Rossi \n"
                + "   1. Simple messieurs - Demi-finale | Terminé | Lucas Martin  | tick | ", page);
            Assert.Contains("  == Double messieurs ==\n   2. Double messieurs - Demi-finale | En cours | Martin / Dubois  | ", page);

            // Selecting match row 1, the semi-final, shows txt_ace1. Back from it returns to
            // Martin's page, and so does back from the ATP web view; a third back reaches the
            // player list with menu entry 4 marked.
            Assert.Contains("txt_ace1: 9", Select("list", 1));
            Assert.Contains("txt_surname: Martin", Tap("ic_back"));
            Assert.Contains("Webview: web http://127.0.0.1/services/players/martin.html", Tap("ib_atp"));
            Assert.Contains("txt_surname: Martin", Tap("ic_back"));
            var screen = Tap("ic_back");
            Assert.Contains("--- page PlayerPage ---", screen);
            Assert.Contains("*4. ic_players.png | Joueurs", screen);

            // Dubois plays only doubles, so his page has no Simple messieurs section and his match
            // rows restart at 0.
            page = Page(Select("playerList", 5));
            Assert.Contains("txt_surname: Dubois\ntxt_firstname: Hugo\ntxt_rank: [1]\n", page);
            Assert.Contains("  == Double messieurs ==\n   0. Double messieurs - Demi-finale | En cours | Martin / Dubois  | ", page);
            Assert.DoesNotContain("Simple messieurs", page);
        }

        [Fact]
        public void PlayerWithoutLoadedMatchesAsksTheServer()
        {
            new Harness().Start();
            Select("ListViewMenu", 4);
            // Row 1 is Keller, whose page shows no event headings at all.
            var page = Page(Select("playerList", 1));

            Assert.Contains("txt_surname: Keller", page);
            Assert.DoesNotContain("==", page);
        }
    }
}
