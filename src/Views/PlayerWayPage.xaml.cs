/*
 * Shows one player's profile and that player's matches, grouped by event. The constructor reads
 * the event list, round list and language from Application.Current.Properties. FillPlayer fills
 * the page: it takes match results from the cached "RESULT_LIST" property, and if no cached match
 * involves the player it fetches the "MATCHSTATSOOP" table from the query URL and caches it again.
 * Selecting a match that has a Tim value opens the shared StatPage. The back button returns to the
 * player menu entry.
 */
using Forms9Patch;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using RENROLIN.Models;
using RENROLIN.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerWayPage : ContentPage
    {
        /// <summary>
        /// Holds the name of the declaring class, found through reflection at type initialization.
        /// </summary>
        private static readonly String TAG = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// The "as" cast gives null when the application's main page is not a MainPage.
        /// </summary>
        private static MainPage RootPage { get => Application.Current.MainPage as MainPage; }

        private TopBar topBar;
        private PlayerModel _playerModel;
        private MyService myService = new MyService();
        private List<RoundModel> myListRound;
        private List<EventModel> myListEvent;
        private String language;
        private ObservableCollection<GroupedMatchModel> grouped { get; set; }
        private List<MatchModel> resultList = new List<MatchModel>();




        public PlayerWayPage()
        {
            // "EVENT_LIST", "ROUND_LIST" and "USER_LANGUAGE" must already be stored, because the
            // dictionary indexer throws when a key is absent.
            myListEvent = JsonConvert.DeserializeObject<List<EventModel>>(Application.Current.Properties["EVENT_LIST"].ToString());
            myListRound = JsonConvert.DeserializeObject<List<RoundModel>>(Application.Current.Properties["ROUND_LIST"].ToString());
            language = Application.Current.Properties["USER_LANGUAGE"] as String;


            topBar = new TopBar(AppResources.menu_player, true);
            NavigationPage.SetTitleView(this, topBar);
            // Removing the handler before adding it leaves exactly one subscription.
            topBar.ic_back.Clicked -= topBarClickedAsync;
            topBar.ic_back.Clicked += topBarClickedAsync;

            // InitializeComponent creates the named XAML elements, so cv_match can only be used
            // after it runs.
            InitializeComponent();

            cv_match.list.ItemSelected -= SelectionChanged;
            cv_match.list.ItemSelected += SelectionChanged;
            
        }

        void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            BusyIndicator.IsRunning = BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Hides the busy indicator each time the page appears.
            SetBusyIndicator(false);
        }

        public async void FillPlayer(PlayerModel playerModel)

        {
            

            SetBusyIndicator(true);

            _playerModel = playerModel;
            img_player.Source = playerModel.Photo;                 
            img_country.Source = playerModel.CountryFlag;

            txt_surname.Text = playerModel.Surname;
            txt_firstname.Text = playerModel.Firstname;
            txt_age.Text = playerModel.Age;
            txt_country.Text = playerModel.Country;
            txt_rank.Text = playerModel.Rank;

            // A fresh collection is built on every call, so groups from a previous player are not
            // kept.
            grouped = new ObservableCollection<GroupedMatchModel>();
            GroupedMatchModel model = null;

            if (Application.Current.Properties.ContainsKey("RESULT_LIST"))
            {
                resultList = JsonConvert.DeserializeObject<List<MatchModel>>(Application.Current.Properties["RESULT_LIST"].ToString());
            }
            // Matches the player on any of the four player-id fields, which covers both sides and
            // their partners, then orders by OrderNumber and then MatchNo.
            List<MatchModel> newResultList = resultList.Where(x => x.PlayerIdA.Equals(_playerModel.PlayerId) || x.PlayerIdB.Equals(_playerModel.PlayerId) ||
            x.PlayerIdAp.Equals(_playerModel.PlayerId) || x.PlayerIdBp.Equals(_playerModel.PlayerId)).OrderBy(order => order.OrderNumber).ThenBy(order => order.MatchNo).ToList();


            // When the cache has nothing for this player, the whole list is replaced with the
            // server table and the filter runs again.
            if (newResultList.Count() == 0)
            {
                String table = "MATCHSTATSOOP";
                resultList.Clear();
                XmlDocument xmlDocument = await myService.Process(Application.Current.Properties["QUERY_URL"].ToString(), table);
                foreach (XmlNode node in xmlDocument.GetElementsByTagName(table))
                {
                    resultList.Add(new MatchModel(node));


                }
            
                // Stores the fetched results as JSON so later calls can use the cache.
                Application.Current.Properties["RESULT_LIST"] = JsonConvert.SerializeObject(resultList);
                newResultList = resultList.Where(x => x.PlayerIdA.Equals(_playerModel.PlayerId) || x.PlayerIdB.Equals(_playerModel.PlayerId) ||
                            x.PlayerIdAp.Equals(_playerModel.PlayerId) || x.PlayerIdBp.Equals(_playerModel.PlayerId)).OrderBy(order => order.OrderNumber).ThenBy(order => order.MatchNo).ToList();

            }

            // When there are still no matches, the list view's ItemsSource is left unchanged.
            if (newResultList.Count() > 0)
            {

                String eventCode = string.Empty;

                // A new group starts each time EventCode differs from the previous row. For
                // example, codes A, A, B, A produce three groups: A with two matches, then B, then
                // A.
                for (int i = 0; i < newResultList.Count(); i++)
                {
                    if (!newResultList.ElementAt(i).EventCode.Equals(eventCode))
                    {

                        // On the first row eventCode is still empty, so there is no finished group
                        // to add yet.
                        if (eventCode != string.Empty)
                        {
                            grouped.Add(model);
                        }
                        eventCode = newResultList.ElementAt(i).EventCode;
                        model = new GroupedMatchModel() { LongName = MyUtils.GetStrEvent(eventCode) };

                    }
                    model.Add(new MatchTable(newResultList.ElementAt(i)));

                }

                // The last group is only added here, after the loop, because the loop adds a group
                // only when the next one starts.
                grouped.Add(model);
                cv_match.list.ItemsSource = grouped;
            }
            }
          
        private async void topBarClickedAsync(Object sender, EventArgs e)
        {
            // Index of the player entry in the side menu.
            int position = (Int32)MyUtils._menuPage.player.Id;

            await RootPage.NavigateFromMenu(position);

            // Highlights the player entry so the menu matches the page shown.
            MyUtils._menuPage.ListViewMenu.SelectedItem = MyUtils._menuPage.menuItems[position];
        }

        private void ib_atp_Clicked(object sender, EventArgs e)
        {
            // Opens the player's Url through MyUtils.WebPage under the player-page key.
            MyUtils.WebPage(_playerModel.Url, Constant.KEY_PLAYER_PAGE, AppResources.menu_player);
            // On Android, closes the slide-out menu.
            if (Device.RuntimePlatform == Device.Android)
            {
                RootPage.IsPresented = false;
            }
        }



        void SelectionChanged(object sender, SelectedItemChangedEventArgs e)
        {
            MatchModel model = e.SelectedItem as MatchModel;

            // Acts only when the selected item is a MatchModel with a non-null Tim.
            if (model != null && model.Tim != null)
            {

                int index = (int)MyUtils._menuPage.stat.Id;
                
                // The StatPage is created only once and registered in MenuPages under the stat
                // index. After that it is reused.
                if (RootPage.statPage == null)
                {
                    RootPage.statPage = new StatPage();
                    MainPage.MenuPages.Add(index, new NavigationPage(RootPage.statPage));
                }
                RootPage.Detail = MainPage.MenuPages[index];
                // Close the slide menu
                if (Device.RuntimePlatform == Device.Android)
                {
                    RootPage.IsPresented = false;

                }
                // Fills the statistics after the detail view has switched, passing the player-page
                // key.
                RootPage.statPage.FillStat(model, Constant.KEY_PLAYER_PAGE);

            }
        }
    }
}
