/*
 * Starts the app once and checks the home page's day, match of the day, video and welcome text. It
 * then follows the page's buttons to the order-of-play PDF, the read-more toggle, the e-gazette
 * and the order of play.
 */
using System;
using RENROLIN.Utils;
using Xunit;
using static RENROLIN.Tests.Harness;

namespace RENROLIN.Tests
{
    public class HomeTests
    {
        [Fact]
        public void HomeShowsTheDayAndTheMatchOfTheDayAndLeadsToItsDocuments()
        {
            var harness = new Harness();
            var screen = harness.Start();
            var page = Page(screen);

            Assert.DoesNotContain("ALERT", screen);
            Assert.Contains("txt_dayNoText: Samedi 12 décembre", page);
            Assert.Contains("img_player_1: http://127.0.0.1/services/photos/martin_full.png", page);
            Assert.Contains("img_player_2: http://127.0.0.1/services/photos/novak.png", page);
            // The age is computed from the birth date when the test runs, so the expected text
            // stays right in later years.
            Assert.Contains("img_flag_1: http://127.0.0.1/services/flags/FRA.png\ntxt_name_1: Martin\ntxt_fs_1: Lucas\ntxt_cnt_1: FRA\ntxt_rank_1: ATP 12 [1]\n"
                + $"txt_fs_1p: {MyUtils.CalculateAge(new DateTime(1998, 3, 14))}ans\n", page);
            Assert.Contains("txt_name_2: Novak\ntxt_fs_2: Filip\ntxt_cnt_2: SRB\ntxt_rank_2: ATP 25 [2]\n", page);
            Assert.Contains("video: VideoView http://127.0.0.1/services/video/day1.mp4", page);
            Assert.Contains("txt_home: Bienvenue au tournoi RENROLIN.", page);

            Assert.Contains("pdfView: pdf http://127.0.0.1/services/oop.pdf", Tap("btn_pdf"));
            Assert.Contains("--- page HomePage ---", Tap("ic_back"));
            // Two taps bring ReadButton back to its first label.
            Assert.Contains("ReadButton: [Lire moins]", Tap("ReadButton"));
            Assert.Contains("ReadButton: [Lire plus]", Tap("ReadButton"));

            // The e-gazette leaves the screen as it is and goes to IPdf.OpenFile, which Harness
            // records in OpenedPdf.
            Tap("ib_egazette");
            Assert.Equal("http://127.0.0.1/services/newsletter.pdf", harness.OpenedPdf);

            screen = Tap("btn_oop");
            Assert.Contains("--- page OopPage ---", screen);
            Assert.Contains("*1. ic_oop.png | Programme", screen);
        }
    }
}
