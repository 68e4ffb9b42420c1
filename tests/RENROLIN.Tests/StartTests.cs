/*
 * Checks app start-up through the harness. With the server reachable, the side menu lists its
 * eleven titles in order and the home page opens. With an unreachable address, an error alert
 * appears and confirming it closes the app.
 */
using System;
using RENROLIN.Utils;
using Xunit;
using static RENROLIN.Tests.Harness;

namespace RENROLIN.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsTheTournamentThenShowsTheMenuAndTheHomePage()
        {
            var screen = new Harness().Start();

            // The menu block runs from "ListViewMenu:" up to the logoBottom line. Its first line,
            // the label, is dropped, and the second " | " field of each row is taken as its title.
            var menu = screen.Substring(screen.IndexOf("ListViewMenu:"), screen.IndexOf("x: logoBottom.png") - screen.IndexOf("ListViewMenu:"));
            var titles = new[] { "Accueil", "Programme", "Résultats", "Tableaux", "Joueurs", "Partenaires", "Informations", "Billetterie", "Gazette", "Quiz", "Réseaux sociaux" };
            Assert.Equal(titles, Array.ConvertAll(menu.Split('\n', StringSplitOptions.RemoveEmptyEntries)[1..], line => line.Split(" | ")[1]));
            Assert.Contains("--- page HomePage ---", screen);
            Assert.Contains("txt_title: Accueil", Title(screen));
        }

        [Fact]
        public void WithoutTheServerTheAppSaysSoAndAsksThePhoneToClose()
        {
            var harness = new Harness();
            var screen = harness.Start("http://127.0.0.2");

            Assert.StartsWith($"ALERT {AppResources.error} | {AppResources.noInternet} |", screen);
            Assert.Contains("--- page StartPage ---", screen);
            Assert.False(harness.Closed);
            Answer(true);
            Assert.True(harness.Closed);
        }
    }
}
