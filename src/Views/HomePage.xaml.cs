/*
 * Builds the home screen each time it appears. Init loads parameter, player and match data, either
 * from the network or from JSON cached in Application.Current.Properties, depending on how long
 * ago each set was stored. It then fills the day text, the PDF button, the match card, the video
 * and the home text. OnAppearing shows the busy indicator before calling Init, and Init hides it
 * once the match card is done. The button handlers read oopPDFUrl, dayNo and myListParameter,
 * which Init assigns, so they depend on Init having run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reflection;
using Forms9Patch;
using Newtonsoft.Json;
using RENROLIN.Models;
using RENROLIN.Utils;

namespace RENROLIN.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        private TopBar topBar;
        /// <summary>
        /// Casts the app's current main page to MainPage on every access. The oop button handler
        /// reads and writes Detail, IsPresented and oopPage through it.
        /// </summary>
        private static MainPage RootPage => Application.Current.MainPage as MainPage;

        //DEFAULT VALUES
        private string dayNo = "1";
        /// <summary>
        /// Stays empty until Init builds the OOP PDF address from the OOPPDF parameter.
        /// </summary>
        private string oopPDFUrl = string.Empty;
        private MyService myService = new MyService();
		/// <summary>
		/// Base address with a trailing slash that prefixes both the XML query URL and the OOP PDF
		/// URL.
		/// </summary>
		private string httpUrl = Constant.KEY_HTTP + Constant.KEY_HTTP_SERVER + "/";
		/// <summary>
		/// Stays null until Init assigns it, and Ib_egazette_Clicked reads it.
		/// </summary>
		private List<ParameterModel> myListParameter;
        /// <summary>
        /// Resolves through reflection to the declaring class name, HomePage.
        /// </summary>
        private static readonly string TAG = MethodBase.GetCurrentMethod().DeclaringType.Name;

        public HomePage()
		{
			InitializeComponent();
            topBar = new TopBar(AppResources.menu_home, false);
            NavigationPage.SetTitleView(this, topBar);
            btn_oop.Clicked += (sender, e) => {
                int pageID = (int)MyUtils._menuPage.oop.Id;
                // The page is created and registered under pageID only the first time. Later
                // clicks reuse the same NavigationPage stored in MenuPages.
                if (RootPage.oopPage == null)
                {
                    RootPage.oopPage = new OopPage();
                    MainPage.MenuPages.Add(pageID, new NavigationPage(RootPage.oopPage));
                }
                RootPage.Detail = MainPage.MenuPages[pageID];
                // On Android the side menu is closed after switching the detail page.
                if (Device.RuntimePlatform == Device.Android)
                {
                    RootPage.IsPresented = false;
                }
                // Keeps the menu list's selection in step with the page just shown.
                MyUtils._menuPage.ListViewMenu.SelectedItem = MyUtils._menuPage.menuItems[pageID];
            };
        }

        void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            // One chained assignment so spinning and visibility always match.
            BusyIndicator.IsRunning = BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Init is async void, so OnAppearing returns at Init's first await while the indicator
            // keeps spinning.
            SetBusyIndicator(true);
            Init();
        }

        void ReadButton_Clicked(object sender, EventArgs e)
        {
            // Toggles between 4 and 20 lines. Any value other than 4, such as 20, collapses the
            // text back to 4.
            if (txt_home.MaxLines == 4)
            {
                txt_home.MaxLines = 20;
                ReadButton.Text = AppResources.readLess;
            }
            else
            {
                txt_home.MaxLines = 4;
                ReadButton.Text = AppResources.readMore;
            }
        }

        void Btn_pdf_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Platforms other than iOS and Android do nothing here.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    MyUtils.WebPage(oopPDFUrl, Constant.KEY_HOME_PAGE, AppResources.menu_home);
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    MyUtils.PdfPage(oopPDFUrl, Constant.KEY_HOME_PAGE, AppResources.menu_home);
                }
            }
            catch
            {
                // Any exception from the viewer call is caught, and the alert shows the failing
                // URL.
                DisplayAlert("Error loading PDF", oopPDFUrl, "OK");
            }
        }

        void Ib_egazette_Clicked(object sender, EventArgs e)
        {
            // dayNo is "1" until Init replaces it with the DayNo parameter. The newsletter opens
            // only when the NewsLetterPDF entry's second value equals that day.
            if (MyUtils.GetParam2("NewsLetterPDF", myListParameter) != dayNo)
            {
                DisplayAlert(AppResources.newsLetterDay, string.Empty, "OK");
            }
            else
            {
                // The full path is the ServerAdress value followed by the NewsLetterPDF file name.
                string pdfpath = MyUtils.GetParam1("ServerAdress", myListParameter) + MyUtils.GetParam1("NewsLetterPDF", myListParameter);
                try
                {
                    // If the file is not found, nothing is shown and no alert appears.
                    if (MyUtils.httpFileExist(pdfpath))
                    {
                        //LOAD NEWS LETTER IN APP
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            MyUtils.WebPage(pdfpath, Constant.KEY_NEWSLETTER_PAGE, AppResources.menu_newsLetter);
                        }
                        else if (Device.RuntimePlatform == Device.Android)
                        {
                            MyUtils.DisplayPDF(pdfpath);
                        }
                    }
                }
                catch
                {
                    DisplayAlert("Error loading PDF", pdfpath, "OK");
                }
            }
        }

        public async void Init()
        {
            // The query URL ends in "&query=". Each Process call passes the data kind ("Param",
            // "Player" or "Match") separately.
            string queryXmlUrl = httpUrl + Constant.KEY_HTTP_MOBUBIQXML + "user=" + Constant.KEY_USER + "&query=";
            XmlDocument xm = new XmlDocument();

            //VERIFY IF PARAM IS NECESSERY TO UPDATE
            DateTime dt = DateTime.Now;
            // The Properties keys read below must already be present and parseable. The refresh
            // values are parsed as integers and the timestamps as dates.
            int minutesRefresh = int.Parse(Application.Current.Properties["TIME_PARAM_REFRESH"].ToString());
            TimeSpan ts = dt.Subtract(DateTime.Parse(Application.Current.Properties["TIME_PARAM"].ToString()));
            string processType = "Param";

            //LIST OF PARAMETERS
            myListParameter = new List<ParameterModel>();
            // The elapsed time in seconds is compared with the stored refresh value. For example,
            // with a refresh value of 300 and 6 minutes since TIME_PARAM, 360 > 300, so the data
            // is fetched again; otherwise the cached PARAMETER_LIST JSON is used.
            if (ts.TotalSeconds > minutesRefresh)
            {
                xm = await myService.Process(queryXmlUrl, processType);
                myListParameter = MyUtils.LoadParam(xm, httpUrl);
            }
            else
            {
                myListParameter = JsonConvert.DeserializeObject<List<ParameterModel>>(Application.Current.Properties["PARAMETER_LIST"].ToString());
            }

            //LIST OF DAY
            List<OopDayModel> myListDay = JsonConvert.DeserializeObject<List<OopDayModel>>(Application.Current.Properties["DAY_LIST"].ToString());

            //DISPLAY DAY NO TEXT
            dayNo = MyUtils.GetParam1("DayNo", myListParameter);
            // Stores the day number under both DAYNO and DAYNOTMP.
            Application.Current.Properties["DAYNO"] = Application.Current.Properties["DAYNOTMP"] = dayNo;
            txt_dayNoText.Text = MyUtils.GetStrCalendar(dayNo, myListDay, Application.Current.Properties["USER_LANGUAGE"].ToString());

            //DISPLAY BUTTON PDF
            oopPDFUrl = httpUrl + Constant.KEY_SERVICES + "/" + MyUtils.GetParam1("OOPPDF", myListParameter);
            // The PDF button stays visible only when the file answers at that URL.
            btn_pdf.IsVisible = MyUtils.httpFileExist(oopPDFUrl) ? true : false;

            //VERIFY IF PLAYER IS NECESSERY TO UPDATE
            List<PlayerModel> myListPlayer = new List<PlayerModel>();
            minutesRefresh = int.Parse(Application.Current.Properties["TIME_PLAYER_REFRESH"].ToString());
            ts = dt.Subtract(DateTime.Parse(Application.Current.Properties["TIME_PLAYER"].ToString()));
            // Same age check as for parameters, using TIME_PLAYER and TIME_PLAYER_REFRESH.
            if (ts.TotalSeconds > minutesRefresh)
            {
                processType = "Player";
                xm = await myService.Process(queryXmlUrl, processType);
                MyUtils.LoadPlayer(xm);
            }
            else
            {
                myListPlayer = JsonConvert.DeserializeObject<List<PlayerModel>>(Application.Current.Properties["PLAYERS_LIST"].ToString());
            }

            //VERIFY IF MATCH IS NECESSERY TO UPDATE
            minutesRefresh = int.Parse(Application.Current.Properties["TIME_MATCH_REFRESH"].ToString());
            // Same age check for matches, using TIME_MATCH and TIME_MATCH_REFRESH; the cached JSON
            // is read from RESULT_LIST.
            ts = dt.Subtract(DateTime.Parse(Application.Current.Properties["TIME_MATCH"].ToString()));
            List<MatchModel> myMatchList = new List<MatchModel>();
            if (ts.TotalSeconds > minutesRefresh)
            {
                processType = "Match";
                xm = await myService.Process(queryXmlUrl, processType);
                myMatchList = MyUtils.LoadMatch(xm);
            }
            else
            {
                myMatchList = JsonConvert.DeserializeObject<List<MatchModel>>(Application.Current.Properties["RESULT_LIST"].ToString());
            }
            //GET MATCH ID WITH DAY NO
            string matchId = MyUtils.GetMatchOfTheDay(dayNo, myListParameter);
            //GET MATCH OBJECT
            MatchModel match = myMatchList.Find(x => x.Mc == matchId);

            // The card is hidden first, so having no match for the day, or a failure while filling
            // players, leaves it hidden.
            cv_oneMatch.IsVisible = false;
            try
            {
                // Find returns null when no match's Mc equals the id chosen for the day.
                if (match != null)
                {
                    //FILLING PLAYERS
                    MyUtils.FillPlayers(match, Constant.KEY_HOME_PAGE, "full");
                    cv_oneMatch.IsVisible = true;
                }
            }
            catch (Exception)
            {
                await DisplayAlert("ERROR", "FILL PLAYERS", "OK");
            }

            //HIDE ACTIVITY INDICATOR
            SetBusyIndicator(false);

            //DISPLAY VIDEO
            string videoUrl = MyUtils.GetParam1("ServerAdress", myListParameter) + MyUtils.GetParam1("DayVideoUrl", myListParameter);

            // The source is assigned only when the URL exists. It is replaced only when it differs
            // from the current source, so an unchanged URL leaves the player untouched.
            if (MyUtils.URLExists(videoUrl))
            {
                if (video.Source == null)
                {
                    video.Source = videoUrl;
                }
                else
                {
                    if(video.Source.ToString() != videoUrl)
                    {
                        video.Source = videoUrl;
                    }
                }
            }
            //SETTING VIDEO PARAM
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the video autoplays with its controls shown. The media manager's volume
                // is set to 0 so it starts muted.
                video.AutoPlay = true;
                video.ShowControls = true;
                MediaManager.CrossMediaManager.Current.Volume.CurrentVolume = 0;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                video.ShowControls = true;
            }

            //SETTING HOME PARAM
            txt_home.Text = MyUtils.GetParam1("Home", myListParameter);
        }

	}
}
