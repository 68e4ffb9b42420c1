using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using RENROLIN.Models;
using RENROLIN.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SponsorPage : ContentPage
    {     
        private static MainPage RootPage => Application.Current.MainPage as MainPage;
        List<ParameterModel> myListParameter = new List<ParameterModel>();

        MyService myService = new MyService();
        private static readonly string TAG = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
        private TopBar topBar;

        public SponsorPage()
        {
            // PARAMETER_LIST must already be stored in the application properties before this page
            // is built.
            myListParameter = JsonConvert.DeserializeObject<List<ParameterModel>>(App.Current.Properties["PARAMETER_LIST"].ToString());
            InitializeComponent();

            //Configuration de la topbar
            topBar = new TopBar(AppResources.menu_sponsor, false);
            NavigationPage.SetTitleView(this, topBar);
        }

        private void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            BusyIndicator.IsRunning = BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetBusyIndicator(true);
            Init();            
        }

        /// <summary>
        /// Methode qui charge la liste des sponsors a chaque appel
        /// </summary>
        public async void Init()
        {
            //active l'indicateur de chargement
            SetBusyIndicator(true);
            List<SponsorModel> myListSponsors = new List<SponsorModel>();
            //Recupere le temps de rafraîchissement défini dans les parametres (en secondes)
            int timerefresh = int.Parse(App.Current.Properties["TIME_PARAM_REFRESH"].ToString());
            //Recupere le temps ecoulé depuis le dernier rafraichissement
            TimeSpan time = DateTime.Now.Subtract(DateTime.Parse(App.Current.Properties["TIME_PARAM"].ToString()));
            // The service is called only when the elapsed seconds exceed the refresh delay; with a
            // delay of 300 and a last refresh six minutes ago, 360 > 300 triggers a fetch.
            if (time.TotalSeconds > timerefresh)
            {
                //si la différence de temps est supérieure au temps de rafraichissement, lance le service de recupération des sponsors
                myListSponsors = MyUtils.LoadSponsor(await myService.Process(App.Current.Properties["QUERY_URL"].ToString(), "Sponsor"),myListParameter);
            }
            else 
            {
                //sinon recupere les sponsors en local
                myListSponsors = JsonConvert.DeserializeObject<List<SponsorModel>>(App.Current.Properties["SPONSOR_LIST"].ToString());
            }
            //Effectue le tri sur les sponsors
            List<SponsorModel> sortedList = myListSponsors.OrderBy(order => order.SponsorOrder).ToList();
            //Alimente la list avec les sponsors
            sponsorList.ItemsSource = sortedList;
            // Init runs on every appearance and after each selection, so the handler is detached
            // before being attached again; otherwise one tap would fire SelectionChanged several
            // times.
            sponsorList.ItemSelected -= SelectionChanged;
            sponsorList.ItemSelected += SelectionChanged;
            //Interrompt l'indicateur de chargement
            SetBusyIndicator(false);
        }

        /// <summary>
        /// Methode appelée lors de la sélection d'un sponsor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectionChanged(object sender, SelectedItemChangedEventArgs e)
        {
            //si l'element est null
            if (sponsorList.SelectedItem == null)
            {
                // Clearing the selection in OnDisappearing raises ItemSelected with no item, which
                // ends here.
                return;
            }
            else
            {
                SponsorModel item = e.SelectedItem as SponsorModel;
               
                //Initialisation du detail Page
                int Id = (int)MyUtils._menuPage.webPage.Id;
                // The WebPage is built once and registered in MenuPages under the web menu id;
                // later selections reuse it and only change its source.
                if (RootPage.webPage == null)
                {
                    RootPage.webPage = new WebPage();
                    MainPage.MenuPages.Add(Id, new NavigationPage(RootPage.webPage));
                }
                RootPage.webPage.Webview.Source = item.Url;
                RootPage.webPage.Init(AppResources.menu_sponsor, Constant.KEY_SPONSOR_PAGE);
                RootPage.Detail = MainPage.MenuPages[Id];
                //reinit
                Init();

                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android the menu panel is closed after navigating.
                    RootPage.IsPresented = false;
                }
            }
        }

        protected override void OnDisappearing()
        {
            // Resetting the selection lets the same sponsor be chosen again when the page
            // reappears, since ItemSelected fires only on a change.
            sponsorList.SelectedItem = null;
        }
    }
}
