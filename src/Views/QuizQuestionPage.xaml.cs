/*
 * Shows one quiz question at a time for the current day, loaded from an XML query and cached as
 * JSON in the application properties. Init either fetches and filters the survey questions or
 * restores the list from the "QUIZZ_SORTED" property, then binds the current question and its
 * answers. Tapping an answer highlights its cell and reveals the button. The button handler
 * records the answer id, saves the list back to the same property, and either moves on to the next
 * question or switches the detail page to the results page. When no questions match, the user can
 * wait and retry after a delay or go back to the quiz menu page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using Newtonsoft.Json;
using RENROLIN.Models;
using RENROLIN.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizQuestionPage : ContentPage
    {
        private static readonly string TAG = MethodBase.GetCurrentMethod().DeclaringType.Name;

        private TopBar topBar;
        /// <summary>
        /// Questions for the current day, filtered by the on-site flag; set to null when none
        /// matched, so the next Init fetches again.
        /// </summary>
        private List<QuizModel> quizListSorted;
        private bool _onSite;
        /// <summary>
        /// Zero-based index into quizListSorted of the question on screen.
        /// </summary>
        private int _questionNumber;
        /// <summary>
        /// The cell highlighted last by ViewCell_Tapped, kept so its background can be cleared when
        /// another cell is tapped.
        /// </summary>
        private ViewCell lastCell;
        private ColorTypeConverter converter;
        private Color selectedColor;
        /// <summary>
        /// Description attribute of the last matching Survey node, shown above the question.
        /// </summary>
        private string survey = string.Empty;

        private static MainPage RootPage
        {
            get { return Application.Current.MainPage as MainPage; }
        }

        public QuizQuestionPage(bool onSite)
        {
            InitializeComponent();

            converter = new ColorTypeConverter();
            selectedColor = (Color)Application.Current.Resources["SecondaryColor"];

            topBar = new TopBar(AppResources.menu_quiz, false);
            NavigationPage.SetTitleView(this, topBar);

            lvQuestionList.ItemSelected += (sender, e) =>
            {
                btnQuiz.IsVisible = true;
            };

            Init(onSite, 0);
        }

        private void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            BusyIndicator.IsRunning = BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The indicator is hidden again at the end of Init.
            SetBusyIndicator(true);
        }

        public async Task Init(bool onSite, int questionNumber)
        {
            _onSite = onSite;
            btnQuiz.IsVisible = false;
            _questionNumber = questionNumber;

            // The day number must already be stored in the properties. Only Survey nodes whose
            // trimmed DayNo attribute equals it exactly are used.
            string dayNo = App.Current.Properties["DAYNOTMP"].ToString();

            // A fresh fetch happens for question zero or when no list is held. Later questions
            // reuse the serialized copy, so answers stored by OnButtonClicked are kept.
            if (quizListSorted == null || questionNumber == 0)
            {
                string queryName = "Quiz";

                MyService service = new MyService();
                string queryPath = Constant.KEY_HTTP
                                + Constant.KEY_HTTP_SERVER
                                + "/"
                                + Constant.KEY_HTTP_MOBUBIQXML
                                + "user=" + Constant.KEY_USER + "&query=";

                var xmlDoc = await service.Process(queryPath, queryName);


                List<QuizModel> quizList = new List<QuizModel>();

                XmlNodeList xmlList = xmlDoc.SelectNodes("/Root/Survey");

                foreach (XmlNode node in xmlList)
                {
                    if (node.Attributes["DayNo"].Value.Trim().Equals(dayNo))
                    {
                        this.survey = node.Attributes["Description"].Value.Trim();
                        XmlNodeList xmlNodeList = node.SelectNodes("Question");

                        foreach (XmlNode node1 in xmlNodeList)
                        {
                            // Each Question node becomes a QuizModel carrying its survey's
                            // description, the day and the survey's OnSite attribute, which the
                            // filter below compares.
                            quizList.Add(new QuizModel(node1, node.Attributes["Description"].Value.Trim(), dayNo, node.Attributes["OnSite"].Value.Trim()));
                        }
                    }
                }

                if (onSite)
                {
                    //Filter QS by onsite
                    quizListSorted = quizList.Where(x => x.OnSite == true).ToList();
                }
                else
                {
                    //Filter QS by NOT onsite
                    quizListSorted = quizList.Where(x => x.OnSite == false).ToList();
                }
                // Saved so that later Init calls and OnButtonClicked work on the same list.
                App.Current.Properties["QUIZZ_SORTED"] = JsonConvert.SerializeObject(quizListSorted);
            }
            else
            {
                quizListSorted = JsonConvert.DeserializeObject<List<QuizModel>>(App.Current.Properties["QUIZZ_SORTED"].ToString());
            }

            // Button label: with 3 questions, indices 0 and 1 show the next-question text, and
            // index 2 shows the results text.
            btnQuiz.Text = this._questionNumber < quizListSorted.Count - 1 ? AppResources.nextQuestion : AppResources.quizResults;

            if (quizListSorted.Count > 0)
            {
                imgBackground.IsVisible = false;
                MakeVisible(true);
                this.lblQuestion.Text = quizListSorted[_questionNumber].Question;
                this.lblSurvey.Text = survey;
                this.lvQuestionList.ItemsSource = quizListSorted[_questionNumber].AnswerList;
            }
            else
            {
                // Cleared so the retry through WaitForNextQuestionAsync fetches again rather than
                // reading the cache.
                quizListSorted = null;
                MakeVisible(false);

                // DisplayAlert returns true for "OK", which waits and retries; "NO" returns to the
                // quiz menu page.
                if (await DisplayAlert(AppResources.menu_quiz, AppResources.waitquestion, "OK", "NO"))
                {
                    imgBackground.IsVisible = true;
                    await WaitForNextQuestionAsync();
                }
                else
                {
                    int id = (int)MyUtils._menuPage.quiz.Id;
                    RootPage.Detail = MainPage.MenuPages[id];

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        RootPage.IsPresented = false;
                    }
                }

            }
            SetBusyIndicator(false);
        }

        private async Task WaitForNextQuestionAsync()
        {
            await Task.Delay(Constant.QUESTION_DELAY);
            // Restarting at question zero forces a new fetch; the wait repeats as long as nothing
            // matches and the user keeps choosing to wait.
            await Init(_onSite, 0);
        }

        private void MakeVisible(bool visible)
        {
            this.imgHeader.IsVisible = visible;
            this.sl1.IsVisible = visible;
            this.lvQuestionList.IsVisible = visible;
        }

        void ViewCell_Tapped(object sender, EventArgs e)
        {
            if (lastCell != null)
                lastCell.View.BackgroundColor = Color.Transparent;

            ViewCell vc = (ViewCell)sender;

            if (vc.View != null)
            {
                vc.View.BackgroundColor = selectedColor;
                lastCell = vc;
            }

            btnQuiz.IsVisible = true;
        }

        private void OnButtonClicked(object sender, EventArgs e)
        {
            btnQuiz.IsVisible = false;
            int id = (int)MyUtils._menuPage.quizQuestion.Id;

            // The selected answer's QuestionId finds the question whose chosen answer is recorded.
            var menuItem = lvQuestionList.SelectedItem as AnswerModel;

            //Znależć pytanie i ustawić zaznaczoną odpowiedź
            for (int i = 0; i < quizListSorted.Count; i++)
            {
                if (quizListSorted[i].QuestionId == menuItem.QuestionId)
                {
                    quizListSorted[i].YourAnswerId = menuItem.AnswerId;

                    App.Current.Properties["QUIZZ_SORTED"] = JsonConvert.SerializeObject(quizListSorted);
                    break;
                }
            }

            // If questions remain, the page held by RootPage.quizQuestionPage is re-initialized;
            // otherwise the results page is created once and registered under its menu id.
            _questionNumber++;

            if (_questionNumber < quizListSorted.Count)
            {
                RootPage.quizQuestionPage.Init(onSite: this._onSite, questionNumber: _questionNumber++);
            }
            else
            {
                id = (int)MyUtils._menuPage.quizResult.Id;

                if (RootPage.quizResultPage == null)
                {
                    RootPage.quizResultPage = new QuizResultPage();
                    MainPage.MenuPages.Add(id, new NavigationPage(RootPage.quizResultPage));
                }
            }

            // id is still the quiz-question page id unless the last question was answered, in
            // which case it is the results id.
            RootPage.Detail = MainPage.MenuPages[id];

            if (Device.RuntimePlatform == Device.Android)
            {
                RootPage.IsPresented = false;
            }
        }
    }
}
