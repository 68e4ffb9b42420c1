/*
 * Shows one day's matches grouped by court, with buttons to move to the previous or next day. Each
 * time the page appears, Init checks the cached parameter and match data in
 * Application.Current.Properties. It reloads that data from the server when its timestamp is older
 * than the configured refresh interval. It then works out the current day, labels the neighbouring
 * days and fills the list with that day's results. Tapping a match shows it on the statistics
 * page. The day buttons store the chosen day under DAYNOTMP and rerun Init.
 */
namespace RENROLIN.Views
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net.Http;
    using System.Reflection;
    using Newtonsoft.Json;
    using RENROLIN.Models;
    using RENROLIN.Utils;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OopPage : ContentPage
    {
        /// <summary>
        /// Holds the declaring class name, read through reflection.
        /// </summary>
        private static readonly string TAG = MethodBase.GetCurrentMethod().DeclaringType.Name;

        List<ParameterModel> myListParameter;
        /// <summary>
        /// Days are 1-based; dayNo is the text form of intDayNo and the two are kept in step.
        /// </summary>
        private string dayNo = "1";
        private int intDayNo = 1;
        List<OopDayModel> myListDay;

        readonly MyService myService = new MyService();

        private string httpUrl;
        private string queryXmlUrl;
        private string language;

        static MainPage RootPage => Application.Current.MainPage as MainPage;

        private ObservableCollection<GroupedMatchModel> grouped { get; set; }

        private TopBar topBar;

        public OopPage()
        {
            this.InitializeComponent();

            this.httpUrl = Constant.KEY_HTTP + Constant.KEY_HTTP_SERVER + "/";
            this.queryXmlUrl = this.httpUrl + Constant.KEY_HTTP_MOBUBIQXML + "user=" + Constant.KEY_USER + "&query=";

            // The day list must already be stored as JSON under DAY_LIST, or this indexer throws.
            this.myListDay = JsonConvert.DeserializeObject<List<OopDayModel>>(Application.Current.Properties["DAY_LIST"].ToString());
            this.language = Application.Current.Properties["USER_LANGUAGE"] as string;

            this.topBar = new TopBar(AppResources.menu_oop, false);
            NavigationPage.SetTitleView(this, topBar);

            // Removing the handler before adding it keeps it attached only once.
            cv_match.list.ItemSelected -= SelectionChanged;
            cv_match.list.ItemSelected += SelectionChanged;
        }

        private void SelectionChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Deselection also raises ItemSelected with a null item, which is ignored here.
            if (e.SelectedItem == null)
                return;
            var match = e.SelectedItem as MatchModel;
            int key = (int)MyUtils._menuPage.stat.Id;
            // The statistics page is built on first use and registered under the stat menu id, so
            // later taps reuse the same navigation page.
            if (RootPage.statPage == null)
            {
                RootPage.statPage = new StatPage();
                MainPage.MenuPages.Add(key, new NavigationPage(RootPage.statPage));
            }
            RootPage.Detail = MainPage.MenuPages[key];

            // On Android the flyout menu is closed so the detail page is visible.
            if (Device.RuntimePlatform == Device.Android)
                RootPage.IsPresented = false;

            RootPage.statPage.FillStat(match,Constant.KEY_OOP_PAGE);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Content stays hidden behind the logo and busy indicator until Init finishes.
            r1.IsVisible = r2.IsVisible = cv_match.IsVisible = false;
            ImgLogoStart.IsVisible = true;
            SetBusyIndicator(true);
            Init();
        }

        private void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            BusyIndicator.IsRunning = BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }

        private void Ib_day_Clicked(object sender, EventArgs e)
        {
            var p = (ImageButton)sender;
            // Re-reads the day from dayNo; an unparsable value leaves intDayNo at 0.
            int.TryParse(dayNo, out intDayNo);

            bool change = false;
            if (p.Equals(ib_previousDay))
            {
                intDayNo--;
                // On day 1, previous restores 1 and leaves change false, so nothing reloads.
                if (intDayNo < 1)
                    intDayNo = 1;
                else
                    change = true;
            }

            if (p.Equals(ib_nextDay))
            {
                // With 5 days listed, next on day 5 does nothing.
                if (intDayNo < myListDay.Count)
                {
                    intDayNo++;
                    change = true;
                }
            }

            if (change)
            {
                cv_match.list.ItemsSource = null;
                SetBusyIndicator(true);
                dayNo = intDayNo.ToString();
                // Stored so that Init reads this day instead of the server's DayNo parameter.
                Application.Current.Properties["DAYNOTMP"] = dayNo;
                Init();
            }


        }

        public async void Init()
        {
            DateTime now = DateTime.Now;

            // The interval is in seconds; with 300, parameters reload once TIME_PARAM is more than
            // five minutes old.
            int initTime = int.Parse(Application.Current.Properties["TIME_PARAM_REFRESH"].ToString());
            TimeSpan ts;

            ts = now.Subtract(DateTime.Parse(Application.Current.Properties["TIME_PARAM"].ToString()));
            string query = "Param";
            if (ts.TotalSeconds > initTime)
            {
                MyUtils.LoadParam(await myService.Process(queryXmlUrl, query), httpUrl);
                Application.Current.Properties["TIME_PARAM"] = DateTime.Now;
            }

            //      Update variables
            myListParameter = JsonConvert.DeserializeObject<List<ParameterModel>>(Application.Current.Properties["PARAMETER_LIST"].ToString());
            // DAYNOTMP is absent until a day button is used, so the indexer throws and the DayNo
            // parameter is used instead.
            try
            {
                dayNo = Application.Current.Properties["DAYNOTMP"].ToString();
            }
            catch
            {
                dayNo = MyUtils.GetParam1("DayNo", myListParameter);
            }
            lblDay.Text = MyUtils.GetStrCalendar(dayNo, myListDay, language);
            int.TryParse(dayNo, out intDayNo);
            // The previous button and label are hidden on the first day, and the next ones on the
            // last day.
            if (intDayNo == 1)
                lblPrevious.IsVisible = ib_previousDay.IsVisible = false;
            else
            {
                lblPrevious.Text = MyUtils.GetStrCalendar((intDayNo - 1).ToString(), myListDay, language);
                lblPrevious.IsVisible = ib_previousDay.IsVisible = true;
            }
            if (intDayNo == myListDay.Count)
                lblNext.IsVisible = ib_nextDay.IsVisible = false;
            else
            {
                // Neighbouring day labels use the same calendar text as the current day, in the
                // user's language.
                lblNext.Text = MyUtils.GetStrCalendar((intDayNo + 1).ToString(), myListDay, language);
                lblNext.IsVisible = ib_nextDay.IsVisible = true;
            }

            initTime = int.Parse(Application.Current.Properties["TIME_MATCH_REFRESH"].ToString());
            ts = now.Subtract(DateTime.Parse(Application.Current.Properties["TIME_MATCH"].ToString()));
            if (ts.TotalSeconds > initTime)
            {
                query = "Match";
                MyUtils.LoadMatch(await myService.Process(queryXmlUrl, query));
            }
            var results = JsonConvert.DeserializeObject<List<MatchModel>>(Application.Current.Properties["RESULT_LIST"].ToString());
            grouped = new ObservableCollection<GroupedMatchModel>();
            GroupedMatchModel group = null;
            // Results are sorted by court and then by sequence so that each court's matches are
            // adjacent, which the grouping loop below relies on.
            var results1 = results.Where(x => x.DayNo != null && x.DayNo.Equals(dayNo)).OrderBy(order => order.CourtId).ThenBy(order => order.MatchSequence).ToList<MatchModel>();
            string lastcourtid = string.Empty;
            string shortname = "";
            var courts = JsonConvert.DeserializeObject<List<CourtModel>>(Application.Current.Properties["COURT_LIST"].ToString());
            for (int i = 0; i < results1.Count(); i++)
            {
                // Matches without a court id are left out of every group.
                if (results1.ElementAt(i).CourtId != null)
                {
                    // A court change closes the previous group and opens a new one. For courts A,
                    // A, B this gives group A with two matches, and group B is added after the
                    // loop.
                    if (!results1.ElementAt(i).CourtId.Equals(lastcourtid))
                    {
                        if (lastcourtid != string.Empty)
                            grouped.Add(group);
                        lastcourtid = results1.ElementAt(i).CourtId;
                        shortname = MyUtils.GetCourtName(lastcourtid, courts);
                        group = new GroupedMatchModel
                        {
                            LongName = shortname,
                        };
                    }
                    group.Add(new MatchTable(results1.ElementAt(i)));
                }
            }

            // group stays null when the day has no match with a court, and the list is then
            // cleared.
            if (group != null)
            {
                grouped.Add(group);
                cv_match.list.ItemsSource = grouped;
            }
            else
                cv_match.list.ItemsSource = null;

            // Shows the content again once the list is filled.
            SetBusyIndicator(false);
            ImgLogoStart.IsVisible = false;
            r1.IsVisible = r2.IsVisible = cv_match.IsVisible = true;
        }
    }
}
