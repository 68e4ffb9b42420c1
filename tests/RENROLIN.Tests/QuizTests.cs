/*
 * Walks the Quiz screen, menu entry 9, through the harness. The on-site quiz is answered question
 * by question up to its results page. The off-site button, with no questions of that kind, raises
 * an alert that offers to wait.
 */
using RENROLIN.Utils;
using Xunit;
using static RENROLIN.Tests.Harness;

namespace RENROLIN.Tests
{
    public class QuizTests
    {
        [Fact]
        public void OnSiteQuizEndsOnItsResults()
        {
            new Harness().Start();
            Select("ListViewMenu", 9);
            Tap("btnOnSite");
            // Await returns once lblQuestion appears; the next-question button stays absent until
            // an answer row is selected.
            var page = Page(Await("lblQuestion"));
            Assert.Contains("lblSurvey: Quiz du samedi", page);
            Assert.Contains("lblQuestion: En quelle année le tournoi a-t-il été créé ?", page);
            Assert.Contains("   0. 1 | 1985", page);
            Assert.DoesNotContain("btnQuiz", page);

            Assert.Contains("btnQuiz: [Question suivante]", Select("lvQuestionList", 1));
            page = Page(Tap("btnQuiz"));
            Assert.Contains("lblQuestion: Combien de courts accueillent les matchs ?", page);
            Assert.Contains("btnQuiz: [Résultats du quiz]", Select("lvQuestionList", 1));

            page = Page(Tap("btnQuiz"));
            Assert.Contains("--- page QuizResultPage ---", page);
            // Each result row marks the answer right or wrong and adds the expected answer in
            // brackets only when it is wrong. The total counts one right answer out of two.
            Assert.Contains("   0. 1 | En quelle année le tournoi a-t-il été créé ? (at most 3 lines) | 1992 | Vrai\n"
                + "   1. 2 | Combien de courts accueillent les matchs ? (at most 3 lines) | Quatre | Faux | (Deux)\n", page);
            Assert.Contains("lblTotal: 1 bonne réponse sur 2", page);
        }

        [Fact]
        public void WithoutQuestionsOfThatKindTheAppOffersToWait()
        {
            new Harness().Start();
            Select("ListViewMenu", 9);
            var question = $"ALERT {AppResources.menu_quiz} | {AppResources.waitquestion} |";

            Tap("btnOffSite");
            Assert.StartsWith(question, Await("ALERT"));
            // Answering no returns to the quiz page, while answering yes shows the same alert
            // again.
            Assert.Contains("--- page QuizPage ---", Answer(false));

            Tap("btnOffSite");
            Assert.StartsWith(question, Await("ALERT"));
            Answer(true);
            Assert.StartsWith(question, Await("ALERT"));
        }
    }
}
