/*
 * Drives the app through the Harness helpers and checks screen text for the draw PDFs and the
 * newsletter. Each test starts on a fresh Harness with its own settings folder.
 */
using RENROLIN.Utils;
using Xunit;
using static RENROLIN.Tests.Harness;

namespace RENROLIN.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void DrawOpensItsPdfOrNamesTheMissingOne()
        {
            new Harness().Start();
            var page = Page(Select("ListViewMenu", 3));
            Assert.Contains("   0. ic_draw.png | Simple messieurs | ic_pdfW.png\n   1. ic_draw.png | Double messieurs | ic_pdfW.png\n", page);

            // The first draw opens draws/MS.pdf under /services/, which the XmlQuery server
            // answers from data/files/draws/MS.pdf.
            var screen = Select("drawList", 0);
            Assert.Contains("pdfView: pdf http://127.0.0.1/services/draws/MS.pdf", Page(screen));
            Assert.Contains("ic_back: [image ic_back]\ntxt_title: Tableaux", Title(screen));
            Assert.Contains("--- page DrawPage ---", Tap("ic_back"));

            screen = Select("drawList", 1);
            // The second draw brings up an alert with the error text and MD.pdf instead of a PDF
            // page.
            Assert.StartsWith($"ALERT {AppResources.error} | MD.pdf |", screen);
        }

        [Fact]
        public void NewsletterOfTheDayOpensWithoutBackElseTheAppSaysItIsNotTheDays()
        {
            new Harness().Start();
            var screen = Select("ListViewMenu", 8);
            Assert.Contains("pdfView: pdf http://127.0.0.1/services/newsletter.pdf", Page(screen));
            Assert.DoesNotContain("ic_back", Title(screen));
            Assert.Contains("txt_title: Gazette", Title(screen));

            // The order of play is moved to the next day first, which makes the newsletter entry
            // answer with the newsLetterDay alert over NewsLetterPage.
            Select("ListViewMenu", 1);
            Tap("ib_nextDay");
            screen = Select("ListViewMenu", 8);
            Assert.StartsWith($"ALERT {AppResources.newsLetterDay} |", screen);
            Assert.Contains("--- page NewsLetterPage ---", screen);
        }
    }
}
