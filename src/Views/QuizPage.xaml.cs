/*
 * Sends the user from a quiz start screen to the quiz question page in the root page's detail
 * area. Each visit shows a busy indicator, which Init hides straight away. Either of two buttons
 * starts the quiz, and which one was pressed sets the on-site mode. The question page is created
 * once and stored on the root page, then reused on later clicks.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RENROLIN.Models;
using RENROLIN.Utils;
using System.Xml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizPage : ContentPage
    {
        private TopBar topBar;
        List<ParameterModel> myListParameter = new List<ParameterModel>();
        XmlDocument doc = new XmlDocument();

        MyService myService = new MyService();
        private static readonly string TAG = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

        private void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            // Both flags get the same value, so the spinner is never running while hidden.
            this.BusyIndicator.IsRunning = this.BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }

        private static MainPage RootPage 
        {
            get { return Application.Current.MainPage as MainPage; } 
        }

        public QuizPage()
        {
            InitializeComponent();
            this.topBar = new TopBar(AppResources.menu_quiz, false);
            NavigationPage.SetTitleView(this, this.topBar);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetBusyIndicator(true);
            Init();
        }

        public void Init()
        {
            
            SetBusyIndicator(false);
        }

        void OnButtonClicked(object sender, EventArgs e)
        {
            // True only for the on-site button; any other sender starts the quiz in the other
            // mode.
            bool isOnSite = sender == btnOnSite ? true : false;
            int quizQuestionId = (int)MyUtils._menuPage.quizQuestion.Id;
            // The first click builds the page and stores its NavigationPage in MenuPages under the
            // quiz question id, so later clicks find it by that key.
            if (RootPage.quizQuestionPage == null)
            {
                RootPage.quizQuestionPage = new QuizQuestionPage(isOnSite);
                MainPage.MenuPages.Add(quizQuestionId, new NavigationPage(RootPage.quizQuestionPage));
            }
            else
            {
                // A reused page is re-initialised with the new mode, passing 0 as the second
                // argument.
                RootPage.quizQuestionPage.Init(isOnSite, 0);        
            }
            RootPage.Detail = MainPage.MenuPages[quizQuestionId];

            // On Android, the flyout menu is closed after the detail page changes.
            if (Device.RuntimePlatform == Device.Android)
                RootPage.IsPresented = false;
        }
    }
}
