/*
 * Walks the order of play, the results and the statistics pages through screen text, each test on
 * a fresh Harness. FinishedMatch and ManualMatch are the two finished semi-final rows as both
 * lists print them. Tapping a row opens its statistics, and ic_back returns from there to the
 * list.
 */
using Xunit;
using static RENROLIN.Tests.Harness;

namespace RENROLIN.Tests
{
    public class MatchTests
    {
        /// <summary>
        /// Row fields are split by ' | ': round, state, player A, a tick on the winner's side, A's
        /// set scores, then player B and B's set scores.
        /// </summary>
        const string FinishedMatch = "Simple messieurs - Demi-finale | Terminé | Lucas Martin  | tick | 6 | 3 | 6 | Filip Novak  | 4 | 6 | 2";
        const string ManualMatch = "Simple messieurs - Demi-finale | Terminé | Pablo Garcia  | 4 | 6 | Marco Rossi  | tick | 6 | 7";

        [Fact]
        public void OrderOfPlayShowsTheDaysMatchesByCourtAndWalksTheDays()
        {
            new Harness().Start();
            var page = Page(Select("ListViewMenu", 1));

            Assert.Contains("lblDay: Samedi 12 décembre\nlblNext: Dimanche 13 décembre\nib_nextDay:", page);
            Assert.DoesNotContain("ib_previousDay", page);
            // Rows are grouped under court headings but numbered across the whole list, so Court
            // 2's row is 2. The live row shows the points (30, 15) before the sets, with ball.png
            // on the second team's side.
            Assert.Contains("  == Central ==\n   0. " + FinishedMatch + "\n"
                + "   1. Double messieurs - Demi-finale | En cours | Martin / Dubois  | 30 | 6 | 2 | Novak / Smith  | ball.png | 15 | 3 | 4\n"
                + "  == Court 2 ==\n   2. " + ManualMatch + "\n", page);

            // The last day has no next arrow, and its scheduled final shows 14:00 where finished
            // rows show the state, with no scores.
            page = Page(Tap("ib_nextDay"));
            Assert.Contains("lblDay: Dimanche 13 décembre\nib_previousDay: [image ic_previous]\nlblPrevious: Samedi 12 décembre\n", page);
            Assert.DoesNotContain("ib_nextDay", page);
            Assert.Contains("  == Central ==\n   0. Simple messieurs - Finale | 14:00 | Lucas Martin  | Marco Rossi \n", page);

            // Going back to the first day before opening a row checks that ic_back returns to that
            // day, not to the last one shown.
            Assert.Contains("lblDay: Samedi 12 décembre", Tap("ib_previousDay"));
            Assert.Contains("txt_stat_name_1: Martin", Select("list", 0));
            Assert.Contains("lblDay: Samedi 12 décembre", Tap("ic_back"));
        }

        [Fact]
        public void ResultsShowTheLatestFinishedMatchThenAllFinishedOnes()
        {
            new Harness().Start();
            var page = Page(Select("ListViewMenu", 2));

            Assert.Contains("img_player_1: http://127.0.0.1/services/photos/martin.png", page);
            Assert.Contains("txt_name_1: Martin", page);
            Assert.Contains("txt_name_2: Novak", page);
            // Both finished matches are listed, in the same form as in the order of play.
            Assert.Contains("list:\n   0. " + FinishedMatch + "\n   1. " + ManualMatch + "\n", page);

            page = Page(Select("list", 1));
            Assert.Contains("--- page StatPage ---", page);
            Assert.Contains("txt_name_1: Garcia", page);
            // The * marks the menu row of the page that ic_back returns to.
            Assert.Contains("*2. ic_results.png | Résultats", Tap("ic_back"));
        }

        [Fact]
        public void StatisticsShowTheMatchAndEachSetsFigures()
        {
            new Harness().Start();
            Select("ListViewMenu", 2);
            var screen = Select("list", 0);
            var page = Page(screen);

            Assert.Contains("txt_title: Statistiques", Title(screen));
            Assert.Contains("txt_name_1: Martin", page);
            Assert.Contains("list:\n   0. " + FinishedMatch, page);
            // Whole-match figures come first. Each figure sits between player 1's and player 2's
            // values, whose names end in 1 and 2 or in 1001 and 1002.
            Assert.Contains("txt_MT: 1h52\ntxt_stat_name_1: Martin\nStatistiques\ntxt_stat_name_2: Novak\n"
                + "txt_ace1: 9\nAces\ntxt_ace2: 5\ntxt_df1: 2\nDoubles fautes\ntxt_df2: 4\n"
                + "txt_fs1001: 64\n1re balle %\ntxt_fs1002: 58\ntxt_ss1001: 52\n2e balle %\ntxt_ss1002: 44\n"
                + "txt_tp1: 88\nTotal points gagnés\ntxt_tp2: 71\ntxt_bw1001: 45\nBalles de break gagnées %\ntxt_bw1002: 33\n", page);

            // txt_S2 shows the second set alone, and txt_S goes back to the whole match.
            page = Page(Tap("txt_S2"));
            Assert.Contains("txt_MT: 41 mn", page);
            Assert.Contains("txt_ace1: 2\nAces\ntxt_ace2: 3\n", page);
            Assert.Contains("txt_bw1001: 0\nBalles de break gagnées %\ntxt_bw1002: 50\n", page);
            Assert.Contains("txt_ace1: 9\nAces", Tap("txt_S"));

            Assert.Contains("--- page ResultPage ---", Tap("ic_back"));
        }

        [Fact]
        public void StatisticsOfAMatchWithoutFiguresShowNoneOfThePreviousMatchs()
        {
            // The statistics of a match with figures are opened first, so any values left over
            // from it would show on the next one.
            new Harness().Start();
            Select("ListViewMenu", 1);
            Assert.Contains("txt_MT: 1h52", Select("list", 0));
            Tap("ic_back");
            Tap("ib_nextDay");
            var page = Page(Select("list", 0));

            Assert.Contains("txt_stat_name_2: Rossi", page);
            Assert.DoesNotContain("txt_MT:", page);
            // Every figure shows '-' and the match time is left out.
            Assert.Contains("txt_ace1: -\nAces\ntxt_ace2: -\ntxt_df1: -\nDoubles fautes\ntxt_df2: -\n"
                + "txt_fs1001: -\n1re balle %\ntxt_fs1002: -\ntxt_ss1001: -\n2e balle %\ntxt_ss1002: -\n"
                + "txt_tp1: -\nTotal points gagnés\ntxt_tp2: -\ntxt_bw1001: -\nBalles de break gagnées %\ntxt_bw1002: -\n", page);
        }
    }
}
