/*
 * Checks the screens that open web pages, through the harness: sponsors, social networks, tickets
 * and information. Each test selects its menu entry, checks the listed items where there is a
 * list, and opens one. It then verifies the web view address, that the title bar keeps the section
 * name, and where back leads.
 */
using Xunit;
using static RENROLIN.Tests.Harness;

namespace RENROLIN.Tests
{
    public class WebTests
    {
        [Fact]
        public void SponsorsInTheirOrderOpenTheirSite()
        {
            new Harness().Start();
            var page = Page(Select("ListViewMenu", 5));
            // Sponsors appear in the order shown, with Café Lenoir first, so row 1 opens the
            // Banque du Nord page.
            Assert.Contains("   0. Café Lenoir | http://127.0.0.1/services/sponsors/lenoir.png\n   1. Banque du Nord | http://127.0.0.1/services/sponsors/banque.png\n", page);

            var screen = Select("sponsorList", 1);
            Assert.Contains("Webview: web http://127.0.0.1/services/sponsors/banque.html", Page(screen));
            Assert.Contains("txt_title: Partenaires", Title(screen));
            Assert.Contains("--- page SponsorPage ---", Tap("ic_back"));
        }

        [Fact]
        public void SocialNetworksOpenTheirPage()
        {
            new Harness().Start();
            var page = Page(Select("ListViewMenu", 10));
            Assert.Contains("   0. Facebook | Les photos du tournoi | http://127.0.0.1/services/images/facebook.png\n"
                + "   1. Instagram | Les vidéos du tournoi | http://127.0.0.1/services/images/instagram.png\n", page);

            // Row 0 is Facebook, so its page is the one the web view must show.
            var screen = Select("socialNetworkList", 0);
            Assert.Contains("Webview: web http://127.0.0.1/services/social/facebook.html", Page(screen));
            Assert.Contains("txt_title: Réseaux sociaux", Title(screen));
            Assert.Contains("--- page SocialNetworkPage ---", Tap("ic_back"));
        }

        [Fact]
        public void TicketsShowPricesAndTheMapOpensTheTicketOffice()
        {
            new Harness().Start();
            var page = Page(Select("ListViewMenu", 7));
            // The ticket screen is a popup with fixed icons and one price line. Tapping its map
            // image, not a list row, opens the ticket office page.
            Assert.Contains("txt_popupTitle: Billetterie\niconeTop: ic_ticket.png\ntxt_l1: Central 25 €, Court 2 10 €\niconBottom: ic_web.png\n"
                + "iconBottomRight: [image http://127.0.0.1/services/images/map.png]\n", page);

            var screen = Tap("iconBottomRight");
            Assert.Contains("Webview: web http://127.0.0.1/services/tickets.html", Page(screen));
            Assert.Contains("txt_title: Billetterie", Title(screen));
            Assert.Contains("--- page TicketPage ---", Tap("ic_back"));
        }

        [Fact]
        public void InformationOpensItsPageAndBackReturnsHome()
        {
            new Harness().Start();
            var screen = Select("ListViewMenu", 6);
            // Information has no list of its own: selecting its menu entry goes straight to the
            // web view, so back returns to the home page rather than to a section page.
            Assert.Contains("Webview: web http://127.0.0.1/services/information.html", Page(screen));
            Assert.Contains("txt_title: Informations", Title(screen));
            Assert.Contains("--- page HomePage ---", Tap("ic_back"));
        }
    }
}
