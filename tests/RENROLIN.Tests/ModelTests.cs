/*
 * Builds MatchModel, PlayerModel and QuizModel straight from XmlNode rows and calls the MyUtils
 * naming helpers, with no server involved. Loaded fills the current Application's properties with
 * JSON lists of events, rounds, players and manual scores, and selects English. The match tests
 * call it first because the model looks names and scores up there. Match makes one match row from
 * fixed defaults, optional attribute overrides and an optional MatchStats element, which it
 * carries as an xmlScore string, the shape the XmlQuery server gives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;
using RENROLIN.Models;
using RENROLIN.Utils;
using Xamarin.Forms;
using Xunit;

namespace RENROLIN.Tests
{
    // How the app reads the server's rows (matches, players, quiz) and names rounds, days, events and courts.
    public class ModelTests
    {
        const string Bye = "00000000-0000-0000-0000-000000000000";

        // The lists that StartPage keeps in the application's properties, in English.
        static void Loaded()
        {
            // USER_LANGUAGE En makes the models pick the LangEn texts, as DrawRound 'Men's singles
            // - Semi-final' shows, while AppResources.Culture picks the English resource strings.
            AppResources.Culture = new CultureInfo("en-US");
            var app = new Application();
            app.Properties["USER_LANGUAGE"] = "En";
            app.Properties["EVENT_LIST"] = JsonConvert.SerializeObject(new[]
            {
                new EventModel { EventCode = "MS", DrawSize = 4, LangEn = "Men's singles", LangFr = "Simple messieurs" },
                new EventModel { EventCode = "MD", DrawSize = 4, LangEn = "Men's doubles", LangFr = "Double messieurs" },
            });
            app.Properties["ROUND_LIST"] = JsonConvert.SerializeObject(new[]
            {
                new RoundModel { EventCode = "MS", RoundNo = "1", LangEn = "Semi-final", LangFr = "Demi-finale" },
                new RoundModel { EventCode = "MD", RoundNo = "1", LangEn = "Semi-final", LangFr = "Demi-finale" },
            });
            // Without statistics, names come from here: P3 gives DisplayName_A 'Pablo Garcia ',
            // and against a bye P4 shows its DisplayName 'Rossi Marco'.
            app.Properties["PLAYERS_LIST"] = JsonConvert.SerializeObject(new[]
            {
                new PlayerModel { PlayerId = "P3", Firstname = "Pablo", Surname = "Garcia", DisplayName = "Garcia Pablo" },
                new PlayerModel { PlayerId = "P4", Firstname = "Marco", Surname = "Rossi", DisplayName = "Rossi Marco" },
                new PlayerModel { PlayerId = "P7", Firstname = "Diego", Surname = "Lopez", DisplayName = "Lopez Diego" },
            });
            // This is the manual score for match MS003. Its two played sets reappear as slots 1
            // and 2 of Score_A and Score_B, and the later slots stay null.
            app.Properties["MANUALMATCH_LIST"] = JsonConvert.SerializeObject(new[]
            {
                new ManualMatchModel { Mc = "MS003", Score_A = new[] { "4", "6", "", "", "" }, Score_B = new[] { "6", "7", "", "", "" }, CurrentSet = "2" },
            });
        }

        /// <summary>
        /// Round-trips the element through text into an XmlDocument because the models take an
        /// XmlNode. The node keeps its document, so the bye test can still edit it.
        /// </summary>
        static XmlNode Node(XElement row)
        {
            var doc = new XmlDocument();
            doc.LoadXml(row.ToString());
            return doc.DocumentElement;
        }

        /// <summary>
        /// Defaults are set first and overrides after, so SetAttributeValue replaces an attribute
        /// such as PlayerIdA or adds one such as PlayerIdAp.
        /// </summary>
        static XmlNode Match(string matchNo, string state, string winner, XElement stats, params (string name, string value)[] attributes)
        {
            // Without statistics, crt2 and mseq2 give CourtId '2' and MatchSequence 3; with
            // statistics, their crt 1 and mseq 4 take precedence.
            var row = new XElement("Match", new XAttribute("EventCode", "MS"), new XAttribute("MatchNo", matchNo),
                new XAttribute("DayNo", "1"), new XAttribute("PlayerIdA", "P3"), new XAttribute("PlayerIdB", "P4"),
                new XAttribute("Winner", winner), new XAttribute("MatchState", state), new XAttribute("StartTime", "11:00"),
                new XAttribute("crt2", "2"), new XAttribute("mseq2", "3"),
                new XElement("Event", new XAttribute("OrderNumber", "1"), new XAttribute("IsDouble", "0")));
            foreach (var (name, value) in attributes) row.SetAttributeValue(name, value);
            // The statistics go in as one unformatted attribute string, in the same way the
            // XmlQuery server moves a row's MatchStats child into xmlScore.
            if (stats != null) row.SetAttributeValue("xmlScore", stats.ToString(SaveOptions.DisableFormatting));
            return Node(row);
        }

        static XElement Stats(string state, string ballB)
        {
            var stats = new XElement("MatchStats");
            // Pairs are split on the first '=', so 's3A=' becomes an empty attribute, and values
            // may hold '=' but not spaces. Only ms and ballB vary between calls. aceA1 and aceA2
            // have no aceB counterparts, and st2=41 becomes MatchTime[2] '41 mn'.
            foreach (var pair in ("id=MS002 crt=1 mseq=4 ms=" + state + " tim=12:52 mt=1h52 st1=38 st2=41 seedA=1 seedB=0 ballA=0 ballB=" + ballB
                + " nA=G nAp= firstNameA=Pablo surNameA=Garcia firstNameAp= surNameAp= cA=ESP cAp= nB=R nBp= firstNameB=Marco surNameB=Rossi firstNameBp= surNameBp= cB=ITA cBp="
                + " ptA=30 ptB=15 s1A=6 s2A=3 s3A= s4A= s5A= s1B=4 s2B=6 s3B= s4B= s5B="
                + " aceA=9 aceA1=4 aceA2=5 aceB=5 dfA=2 dfB=4 fs100A=64 fs100B=58 ss100A=52 ss100B=44 tpA=88 tpB=71 bw100A=45 bw100B=33").Split(' '))
            {
                var equals = pair.IndexOf('=');
                stats.SetAttributeValue(pair.Substring(0, equals), pair.Substring(equals + 1));
            }
            return stats;
        }

        [Fact]
        public void MatchFromItsStatisticsHasScoresStatisticsAndTheWinnersTick()
        {
            Loaded();
            // State F comes from the statistics' ms, not from the row's empty MatchState.
            // s1A=6/s1B=4 and s2A=3/s2B=6 fill slots 1 and 2. Slot 0, which holds points in a live
            // match, stays empty even though ptA=30.
            var match = new MatchModel(Match("3", "", "3", Stats("F", "0")));

            Assert.Equal("MS002", match.Mc);
            Assert.Equal(new[] { "", "6", "3", "", "", "" }, match.Score_A);
            Assert.Equal(new[] { "", "4", "6", "", "", "" }, match.Score_B);
            Assert.True(match.TickB);
            Assert.False(match.TickA);
            // The trailing space is part of the name, as the list rows in MatchTests show.
            Assert.Equal("Pablo Garcia ", match.DisplayName_A);
            // seedA=1 shows as '[1]', and seedB=0 shows as nothing.
            Assert.Equal("[1]", match.SeedA);
            Assert.Equal("", match.SeedB);
            Assert.Equal("1", match.CourtId);
            Assert.Equal(4, match.MatchSequence);
            Assert.Equal("5", match.Ace_A[2]);
            // Ace_B[1] is null because the statistics carry no aceB1.
            Assert.Null(match.Ace_B[1]);
            Assert.Equal("41 mn", match.MatchTime[2]);
            Assert.Equal(AppResources.finished, match.StartTime);
            Assert.Equal("Men's singles - Semi-final", match.DrawRound);
        }

        [Fact]
        public void LiveMatchKeepsItsPointsAndShowsTheServer()
        {
            Loaded();
            // With ms=P, slot 0 keeps ptA=30 and ballB=1 sets BallB, while an empty Winner leaves
            // both ticks off.
            var match = new MatchModel(Match("3", "", "", Stats("P", "1")));

            Assert.Equal("30", match.Score_A[0]);
            Assert.True(match.BallB);
            Assert.False(match.BallA);
            Assert.False(match.TickA || match.TickB);
            Assert.Equal(AppResources.live, match.StartTime);
        }

        [Fact]
        public void MatchWithoutStatisticsTakesItsManualScoreAndThePlayersNames()
        {
            Loaded();
            // With no statistics, the row's MatchState F decides the state, and Mc 'MS003', built
            // from EventCode MS and MatchNo 3, finds the manual score.
            var match = new MatchModel(Match("3", "F", "3", null));

            Assert.Equal("MS003", match.Mc);
            Assert.Equal(new[] { "", "4", "6", null, null, null }, match.Score_A);
            Assert.Equal(new[] { "", "6", "7", null, null, null }, match.Score_B);
            Assert.True(match.TickB);
            Assert.Equal("Pablo Garcia ", match.DisplayName_A);
            Assert.Equal("Marco Rossi ", match.DisplayName_B);
            Assert.Equal("2", match.CourtId);
            Assert.Equal(3, match.MatchSequence);
        }

        [Fact]
        public void ByeShowsTheByeWordAgainstThePlayerOrTeam()
        {
            Loaded();
            // Against a bye, the other player shows the list's DisplayName, surname first, rather
            // than the 'Firstname Surname ' form.
            var single = new MatchModel(Match("3", "", "", null, ("PlayerIdA", Bye)));
            Assert.Equal(AppResources.bye, single.DisplayName_A);
            Assert.Equal("Rossi Marco", single.DisplayName_B);

            var row = Match("3", "", "", null, ("PlayerIdB", Bye), ("PlayerIdAp", "P7"));
            // IsDouble is switched on the built XmlNode because it sits on the Event child, out of
            // the overrides' reach.
            row.SelectSingleNode("Event").Attributes["IsDouble"].Value = "1";
            var team = new MatchModel(row);
            Assert.Equal(AppResources.bye, team.DisplayName_B);
            // A team shows both surnames, from P3 and the partner P7, joined by ' / '.
            Assert.Equal("Garcia / Lopez", team.DisplayName_A);
        }

        static readonly List<OopDayModel> days = new List<OopDayModel>
        {
            new OopDayModel { DayNo = "1", DayText = "Samedi", LangEn = "Saturday", LangFr = "Samedi 12", LangDe = "", LangIt = "", LangEs = "", LangCn = "" },
        };

        [Fact]
        public void DayTextIsInTheLanguageElseTheDaysOwnText()
        {
            // An empty language column, as with De here, falls back to DayText, and an unknown day
            // gives an empty string.
            Assert.Equal("Saturday", MyUtils.GetStrCalendar("1", days, "En"));
            Assert.Equal("Samedi 12", MyUtils.GetStrCalendar("1", days, "Fr"));
            Assert.Equal("Samedi", MyUtils.GetStrCalendar("1", days, "De"));
            Assert.Equal("", MyUtils.GetStrCalendar("2", days, "En"));
        }

        [Fact]
        public void RoundAndEventNamesAreInTheLanguageFrenchByDefault()
        {
            Loaded();
            var rounds = new List<RoundModel> { new RoundModel { EventCode = "MS", RoundNo = "2", LangEn = "Final", LangFr = "Finale" } };
            // Only a RoundNo 2 entry exists: first argument 1 with draw size 4 finds it and 2
            // finds nothing. 'Pt' has no column and gets LangFr.
            Assert.Equal("Final", MyUtils.GetStrRound(1, 4, "MS", rounds, "En"));
            Assert.Equal("Finale", MyUtils.GetStrRound(1, 4, "MS", rounds, "Pt"));
            Assert.Equal("", MyUtils.GetStrRound(2, 4, "MS", rounds, "En"));

            // GetStrEvent reads USER_LANGUAGE and EVENT_LIST from the application, so changing the
            // property changes its answer; an unknown code gives an empty string.
            Assert.Equal("Men's doubles", MyUtils.GetStrEvent("MD"));
            Application.Current.Properties["USER_LANGUAGE"] = "Fr";
            Assert.Equal("Double messieurs", MyUtils.GetStrEvent("MD"));
            Assert.Equal("", MyUtils.GetStrEvent("WS"));
        }

        [Fact]
        public void CourtNameIsFoundByItsIdElseCenter()
        {
            var courts = new List<CourtModel> { new CourtModel { CourtId = "2", Description = "Court 2" } };
            Assert.Equal("Court 2", MyUtils.GetCourtName("2", courts));
            // An id missing from the list gives 'CENTER'.
            Assert.Equal("CENTER", MyUtils.GetCourtName("7", courts));
        }

        [Fact]
        public void PlayerFromAPlayerRow()
        {
            var row = Node(XElement.Parse(@"<Player PlayerId='P4' Surname='Rossi' FirstName='Marco' Photo='rossi.png' FullPhoto='' Country='ITA' Birthday='01/05/03'>
                <Event EventCode='MD' OrderNumber='2' IsDouble='True'><Entries Rank='4999' Seed='2' /></Event></Player>"));
            var player = new PlayerModel(row);

            // Rank 4999 shows as empty and Seed 2 as '[2]'. The birthday '01/05/03' reads month
            // first, as 5 January 2003, and an empty FullPhoto falls back to Photo.
            Assert.Equal("", player.Rank);
            Assert.Equal("[2]", player.Seed);
            Assert.Equal(new DateTime(2003, 1, 5), player.Birthday);
            Assert.Equal("rossi.png", player.FullPhoto);
            Assert.True(player.IsDouble);
            Assert.Equal(2, player.OrderNumber);
            Assert.Equal("Rossi Marco", player.DisplayName);

            var ranked = new PlayerModel(Node(XElement.Parse(@"<Player FullPhoto='f.png' Photo='p.png'>
                <Event IsDouble='False'><Entries Rank='40' Seed='0' /></Event></Player>")));
            // Rank 40 is kept, Seed 0 shows as nothing, and a given FullPhoto stays as it is.
            Assert.Equal("40", ranked.Rank);
            Assert.Equal("", ranked.Seed);
            Assert.Equal("f.png", ranked.FullPhoto);
            Assert.False(ranked.IsDouble);
        }

        [Fact]
        public void AgeCountsOnlyBirthdaysAlreadyPassedThisYear()
        {
            // A birthday falling today counts; one falling tomorrow doesn't yet, giving 19.
            Assert.Equal(20, MyUtils.CalculateAge(DateTime.Today.AddYears(-20)));
            Assert.Equal(19, MyUtils.CalculateAge(DateTime.Today.AddYears(-20).AddDays(1)));
        }

        [Fact]
        public void QuizQuestionFromItsRowWithItsAnswers()
        {
            var row = Node(XElement.Parse(@"<Question QuestionNumber='2' QuestionId='Q12' Question='Combien de courts ?'>
                <Answers><Answer AnswerId='A121' AnswerNumber='1' Answer=' Deux ' Exact='1' /><Answer AnswerId='A122' AnswerNumber='2' Answer='Quatre' Exact='0' /></Answers></Question>"));
            var quiz = new QuizModel(row, "Quiz du samedi", "1", "0");

            // Built with '1' and '0' as its last two arguments, the quiz is not on site. Answers
            // are trimmed (' Deux ' becomes 'Deux'), Exact '1' and '0' become true and false, and
            // each answer carries its question's id.
            Assert.False(quiz.OnSite);
            Assert.Equal(2, quiz.QuestionNumber);
            Assert.Equal("Q12", quiz.QuestionId);
            Assert.Equal(2, quiz.AnswerList.Count);
            Assert.True(quiz.AnswerList[0].Exact);
            Assert.False(quiz.AnswerList[1].Exact);
            Assert.Equal("Deux", quiz.AnswerList[0].AnswerDescription);
            Assert.Equal("Q12", quiz.AnswerList[1].QuestionId);
            Assert.Equal(2, quiz.AnswerList[1].AnswerNumber);
        }
    }
}
