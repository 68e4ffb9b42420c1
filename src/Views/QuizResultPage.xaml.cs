/*
 * Shows the score and a per-question review of a finished quiz, read from the application property
 * "QUIZZ_SORTED" as a JSON list of questions. Each time the page appears, Init deserializes that
 * list, builds one result row per question, fills the title, total and list view, then sets the
 * property to null.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using System.Collections.Generic;
using System.Reflection;
using RENROLIN.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizResultPage : ContentPage
    {
        private static readonly string TAG = MethodBase.GetCurrentMethod().DeclaringType.Name;

        private TopBar topBar;
        private static MainPage RootPage { get => Application.Current.MainPage as MainPage; }

        public QuizResultPage()
        {
            InitializeComponent();

            topBar = new TopBar(AppResources.menu_quiz, false);

            NavigationPage.SetTitleView(this, topBar);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Init runs on every appearance, not just the first.
            Init();
        }

        public void Init()
        {
            if (Application.Current.Properties["QUIZZ_SORTED"] == null)
                return;

            List<QuizModel> reslist = JsonConvert.DeserializeObject<List<QuizModel>>(Application.Current.Properties["QUIZZ_SORTED"].ToString());

            List<ResultQuizModel> resultModel = new List<ResultQuizModel>();
            // The survey title comes from the first question only and is reused for every row and
            // for the page heading.
            string desc = reslist[0].Description;
            string answer = string.Empty;

            string youranswer = string.Empty;
            string yourans = string.Empty;

            int num = 0;
            int count = 0;

            for (int i = 0; i < reslist.Count; i++)
            {
                bool result = false;
                // Resetting per question keeps an unmatched answer id from showing the previous
                // question's chosen text.
                yourans = string.Empty;
                youranswer = reslist[i].YourAnswerId;
                for (int x = 0; x < reslist[i].AnswerList.Count; x++)
                {
                    if (reslist[i].AnswerList[x].AnswerId == youranswer)
                        yourans = reslist[i].AnswerList[x].AnswerDescription;

                    // An answer flagged Exact supplies the correct number and text; if its id
                    // equals the chosen id, the question counts as right.
                    if (reslist[i].AnswerList[x].Exact)
                    {
                        num = reslist[i].AnswerList[x].AnswerNumber;
                        answer = reslist[i].AnswerList[x].AnswerDescription;

                        if (reslist[i].AnswerList[x].AnswerId == youranswer)
                        {
                            result = true;
                            count++;
                        }
                    }
                }
                resultModel.Add(new ResultQuizModel
                {
                    Description = desc,
                    QuestionNumber = reslist[i].QuestionNumber,
                    Question = reslist[i].Question,
                    Answer = (result ? string.Empty : "(" + answer + ")"),
                    YourAnswer = yourans,
                    Result = result ? AppResources.isTrue : AppResources.isFalse,
                    AnswerNumber = num
                });
            }

            lblSurvey.Text = desc;
            // The plural resource is used only above one, so 0 or 1 gets the singular; 3 right of
            // 5 reads "3 <plural> <on> 5".
            var msgresult = count > 1 ? AppResources.goodAnswers : AppResources.goodAnswer;
            lblTotal.Text = count.ToString() + " " + msgresult + " " + AppResources.on + " " + reslist.Count.ToString();
            lvQuestionList.ItemsSource = resultModel;

            // With the property null, later appearances return early and keep the current list
            // shown.
            Application.Current.Properties["QUIZZ_SORTED"] = null;
        }
    }
}
