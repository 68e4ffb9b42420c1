/*
 * Shows finished matches from the match data cached in Application.Current.Properties, asking the
 * server for new match data first when TIME_MATCH is older than TIME_MATCH_REFRESH seconds. The
 * constructor reads the parameter, event and round lists and the language from those properties
 * and wires list selection. OnAppearing hides the match views, starts the busy indicator and calls
 * Init, which filters and binds the matches. Picking a match switches the root page's detail to a
 * StatPage that is created once and filled with that match.
 */
using RENROLIN.Utils;
using RENROLIN.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.PlatformConfiguration;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using System.Resources;
using System.Reflection;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ResultPage : ContentPage
    {
        private List<ParameterModel> myListParameter;
        private List<RoundModel> myListRound;
        private List<EventModel> myListEvent;
        private readonly string httpUrl;
        private readonly string language;
        private TopBar topBar;
        private static readonly string TAG = MethodBase.GetCurrentMethod().DeclaringType.Name;

        private static MainPage RootPage => Application.Current.MainPage as MainPage;
        List<MatchModel> resultList = new List<MatchModel>();
        MyService myService = new MyService();

        public ResultPage()
        {
            httpUrl = Constant.KEY_HTTP + Constant.KEY_HTTP_SERVER + "/";
            myListParameter = JsonConvert.DeserializeObject<List<ParameterModel>>(Application.Current.Properties["PARAMETER_LIST"].ToString());
            myListEvent = JsonConvert.DeserializeObject<List<EventModel>>(Application.Current.Properties["EVENT_LIST"].ToString());
            myListRound = JsonConvert.DeserializeObject<List<RoundModel>>(Application.Current.Properties["ROUND_LIST"].ToString());
            language = Application.Current.Properties["USER_LANGUAGE"] as string;
            InitializeComponent();
            
            topBar = new TopBar(AppResources.menu_result, false);
            NavigationPage.SetTitleView(this, topBar);
            
            // Unsubscribing first leaves exactly one SelectionChanged subscription, and removing a
            // handler that was never added does nothing.
            cv_match.list.ItemSelected -= SelectionChanged;
            cv_match.list.ItemSelected += SelectionChanged;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ImgLogoStart.IsVisible = true;
            // Both match views stay hidden behind the start logo until Init binds a non-empty list
            // of finished matches.
            cv_oneMatch.IsVisible = cv_match.IsVisible = false;
            SetBusyIndicator(true);
            Init();
        }

        private void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            BusyIndicator.IsRunning = BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }

        public async void Init()
        {
            var dateTimeNow = DateTime.Now;
            var http = httpUrl + Constant.KEY_HTTP_MOBUBIQXML + "user=" + Constant.KEY_USER+"&query=";

            // Clearing the source keeps a previous visit's matches from showing while this load
            // runs.
            cv_match.list.ItemsSource = null;
           
            // Example: with TIME_MATCH_REFRESH "60" and TIME_MATCH 90 seconds ago, the span is 90
            // > 60, so the Match query runs. At exactly 60 seconds it is skipped. int.Parse and
            // DateTime.Parse throw on malformed stored values.
            int timeMatchRefresh = int.Parse(Application.Current.Properties["TIME_MATCH_REFRESH"].ToString());
            var span = dateTimeNow.Subtract(DateTime.Parse(Application.Current.Properties["TIME_MATCH"].ToString()));
            if (span.TotalSeconds > timeMatchRefresh) 
            {
                string type = "Match";
                MyUtils.LoadMatch(await myService.Process(http, type));

            }

            // RESULT_LIST is read after the optional LoadMatch call, so any update that call makes
            // is used here.
            List<MatchModel> resultListAux = JsonConvert.DeserializeObject<List<MatchModel>>(Application.Current.Properties["RESULT_LIST"].ToString());
            if (resultListAux.Count > 0) {
                
                // Keeps only matches whose MatchState is "F", newest Tim first. A null MatchState
                // makes Equals throw.
                List<MatchModel> resultListAux2 = resultListAux.Where(x => x.MatchState.Equals("F")).OrderByDescending(order => order.Tim).ToList();
                if (resultListAux2.Count > 0)
                {
                    // If FillPlayers or binding throws, the error is swallowed and the views stay
                    // hidden behind the logo.
                    try
                    {
                        // Only the first match, the most recent one, gets its players filled.
                        MyUtils.FillPlayers(resultListAux2[0], Constant.KEY_RESULT_PAGE, "Photo");
                        cv_match.list.ItemsSource = resultListAux2;
                        
                        cv_oneMatch.IsVisible = cv_match.IsVisible = true;
                        ImgLogoStart.IsVisible = false;
                    }
                    catch (Exception)
                    {
                    }
                }

            }else {
                // The alert appears only when RESULT_LIST is empty. A non-empty list with no
                // finished matches shows no alert.
                await DisplayAlert("INFO", "NO RESULT", "OK");
            }

            SetBusyIndicator(false);

        }
        private void SelectionChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // ItemSelected also fires with a null item when the selection is cleared, and that
            // case is ignored.
            if (e.SelectedItem == null)
                return;
            var matchModelSelect = e.SelectedItem as MatchModel;
            
            // The stat menu entry's Id is the key under which the stat page is stored in
            // MenuPages.
            int menMatchId = (int)MyUtils._menuPage.stat.Id;
            // The StatPage and its NavigationPage are created on the first selection only. Later
            // selections reuse them, so Add never meets a duplicate key from this path.
            if (RootPage.statPage == null)
            {
                RootPage.statPage = new StatPage();
                MainPage.MenuPages.Add(menMatchId, new NavigationPage(RootPage.statPage));

            }

            RootPage.Detail = MainPage.MenuPages[menMatchId];
            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the flyout is closed so the stat page is visible.
                RootPage.IsPresented = false;
            }

            // FillStat runs after Detail is switched, loading the selected match into the reused
            // page.
            RootPage.statPage.FillStat(matchModelSelect, Constant.KEY_RESULT_PAGE);
            
        }
    }
}
