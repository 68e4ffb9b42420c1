/*
 * Shows players grouped by event each time the page appears. Init either fetches a fresh list from
 * the service or reuses the JSON cached in application properties, then sorts, groups and
 * decorates the entries for the list view. Tapping a player switches the root page's detail to a
 * lazily created PlayerWayPage and passes that player to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RENROLIN.Models;
using RENROLIN.Utils;
using Newtonsoft.Json;
using System.Reflection;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerPage : ContentPage
    {
        /// <summary>
        /// Class name, taken by reflection.
        /// </summary>
        private static readonly string TAG = MethodBase.GetCurrentMethod().DeclaringType.Name;

        TopBar topBar;

        static MainPage RootPage { get => Application.Current.MainPage as MainPage; }

        ObservableCollection<GroupedPlayersModel> grouped { get; set; }

        public PlayerPage()
        {
            InitializeComponent();

            topBar = new TopBar(AppResources.menu_player, false);
            NavigationPage.SetTitleView(this, topBar); 

        }

        void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            this.BusyIndicator.IsRunning = this.BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }

		/// <summary>
		/// Shows the busy indicator before Init starts. Init is async void, so it runs on without
		/// being awaited and hides the indicator itself when done.
		/// </summary>
		protected override void OnAppearing()
        {
            base.OnAppearing();

            this.SetBusyIndicator(true);
            Init();
        }

        private async void Init()
        {
            List<PlayerModel> dataList = new List<PlayerModel>();
            // Refresh interval in seconds, stored as text in application properties.
            int TIME_PLAYER_REFRESH = int.Parse(Application.Current.Properties["TIME_PLAYER_REFRESH"].ToString());
            TimeSpan time = DateTime.Now.Subtract(DateTime.Parse(Application.Current.Properties["TIME_PLAYER"].ToString()));

            // Refetches only when the last fetch is older than the interval. For example, with an
            // interval of 300 and a fetch 400 seconds ago, it calls the service; at 200 seconds it
            // reads the cached list.
            if (time.TotalSeconds > TIME_PLAYER_REFRESH)
            {
                string type = "Player";

                MyService service = new MyService();
                var result = await service.Process(Constant.KEY_HTTP + Constant.KEY_HTTP_SERVER + "/" + Constant.KEY_HTTP_MOBUBIQXML
                            + "user=" + Constant.KEY_USER + "&query=", type);

                dataList = MyUtils.LoadPlayer(result);
            }
            else
            {
                dataList = JsonConvert.DeserializeObject<List<PlayerModel>>(Application.Current.Properties["PLAYERS_LIST"].ToString());
            }

            if (dataList.Count > 0)
            {
                grouped = new ObservableCollection<GroupedPlayersModel>();
                GroupedPlayersModel group = null;

                // Sorting by OrderNumber puts each event's players next to each other, so the loop
                // below can close a group whenever the number changes.
                var sort = dataList.OrderBy(order => order.OrderNumber).ThenBy(n => n.Surname).ThenBy(n => n.Firstname).ToList();

                // Starts at 0 so the first change opens a group without adding the still-null
                // group to the collection.
                int groupEvent = 0;
                string LABEL_EVENT = string.Empty;

                string _URL_PLAYER_PHOTO = Application.Current.Properties["PHOTO_URL"].ToString();
                string _URL_PLAYER_FLAG = Application.Current.Properties["FLAG_URL"].ToString();
                for (int x = 0; x < sort.Count(); x++)
                {
                    if (!sort.ElementAt(x).OrderNumber.Equals(groupEvent))
                    {
                        if (groupEvent != 0)
                        {
                            grouped.Add(group);
                        }
                        groupEvent = sort.ElementAt(x).OrderNumber;
                        LABEL_EVENT = MyUtils.GetStrEvent(sort.ElementAt(x).EventCode);
                        group = new GroupedPlayersModel() { LongName = LABEL_EVENT };
                    }

                    PlayerTable table = new PlayerTable(sort.ElementAt(x));
                    // Flag image URL is the configured base plus the country code plus ".png".
                    table.CountryFlag = _URL_PLAYER_FLAG + table.Country + ".png";
                    table.Photo = _URL_PLAYER_PHOTO + table.Photo;
                    table.Age = MyUtils.CalculateAge(table.Birthday).ToString() + " " + AppResources.years;
                    // Doubles players show only their seed. Others show the localized ATP prefix,
                    // then the rank, a space and the seed.
                    table.Rank = sort.ElementAt(x).IsDouble ? table.Seed : AppResources.atp + table.Rank + " " + table.Seed;

                    try
                    {
                        group.Add(table);
                    }
                    catch (Exception)
                    {
                    }

                }
                // The loop adds a group only when the next one starts, so the last group is added
                // here.
                grouped.Add(group);
                this.cv_player.playerList.ItemsSource = grouped;
            }
            // Runs whether or not any players were loaded.
            this.SetBusyIndicator(false);
        }


        void SelectionChanged(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            PlayerModel player = (e.SelectedItem as PlayerModel);
            // Key of the player-way entry in MainPage.MenuPages.
            int tab = (int)MyUtils._menuPage.playerWay.Id;

            // Builds the page and its navigation wrapper once, then reuses them on later taps.
            if (RootPage.playerWayPage == null)
            {
                RootPage.playerWayPage = new PlayerWayPage();
                MainPage.MenuPages.Add(tab, new NavigationPage(RootPage.playerWayPage));
            }

            RootPage.Detail = MainPage.MenuPages[tab];

            // On Android, closes the side menu after switching the detail page.
            if (Device.RuntimePlatform == Device.Android) RootPage.IsPresented = false;

            RootPage.playerWayPage.FillPlayer(player);
        }

    }
}
