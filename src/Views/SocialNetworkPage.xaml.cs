/*
 * Loads social network entries as XML, shows them in a list and, when one is picked, opens its
 * link in a shared web page shown as the main page's detail. Each time the page appears, it shows
 * a busy indicator, asks the service for the "SocialNetwork" table at the stored query URL, maps
 * each element into a model and binds the list. Picking an entry builds the shared web page on
 * first use, switches the detail to it and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using RENROLIN.Models;
using RENROLIN.Utils;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SocialNetworkPage : ContentPage
    {
        static readonly string TAG = MethodInfo.GetCurrentMethod().DeclaringType.Name;
        private TopBar topBar;

        public SocialNetworkPage()
        {
            // The parameter list is read from a JSON string stored in application properties
            // before the controls are built.
            myListParameter = JsonConvert.DeserializeObject<List<ParameterModel>>(Application.Current.Properties["PARAMETER_LIST"].ToString());

            InitializeComponent ();
            topBar = new TopBar(AppResources.menu_socialNetwork, false);
            NavigationPage.SetTitleView(this, topBar);
        }

        static MainPage RootPage { get => Application.Current.MainPage as MainPage; }
        List<ParameterModel> myListParameter = new List<ParameterModel>();
        XmlDocument doc = new XmlDocument();
        MyService myService = new MyService();

        private void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            // A single flag controls both the spinner animation and its visibility.
            BusyIndicator.IsRunning = BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetBusyIndicator(true);
            Init();
        }

        public async void Init()
        {
            SetBusyIndicator(true);
            string table = "SocialNetwork";
            List<SocialNetworkModel> mySocialNetworkList = new List<SocialNetworkModel>();
            string url = Application.Current.Properties["QUERY_URL"].ToString();
            XmlDocument doc1 = await myService.Process(url, table);
            // Attributes are trimmed, InUse is true only for "1", and Logo is the stored image
            // base joined to the attribute, so base "B/" with logo "a.png" gives "B/a.png".
            foreach (XmlNode node in doc1.GetElementsByTagName(table))
            {
				mySocialNetworkList.Add(new SocialNetworkModel()
				{
					SocialNetworkOrder = int.Parse(node.Attributes["SocialNetworkOrder"].Value.Trim()),
					Description = node.Attributes["Description"].Value.Trim(),
					Logo = Application.Current.Properties["IMAGE_URL"] + node.Attributes["Logo"].Value.Trim(),
					SocialNetwork = node.Attributes["SocialNetwork"].Value.Trim(),
					InUse = node.Attributes["InUse"].Value.Trim().Equals("1") ? true : false,
					Url = node.Attributes["Url"].Value.Trim()
				});
            }
            socialNetworkList.ItemsSource = mySocialNetworkList;
            // Removing the handler before adding it keeps just one subscription, although Init
            // runs on every appearance and after every selection.
            socialNetworkList.ItemSelected -= SelectionChanged;
            socialNetworkList.ItemSelected += SelectionChanged;
            SetBusyIndicator(false);
        }

        void SelectionChanged(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as SocialNetworkModel;
            int idPage = (int)MyUtils._menuPage.webPage.Id;
            // The web page is built once and reused, so its navigation page is added to the menu
            // map only on that first pass.
            if (RootPage.webPage == null)
            {
                RootPage.webPage = new WebPage();
                MainPage.MenuPages.Add(idPage, new NavigationPage(RootPage.webPage));
            }
            RootPage.webPage.Webview.Source = item.Url;
            RootPage.webPage.Init(AppResources.menu_socialNetwork, Constant.KEY_SOCIAL_NETWORK_PAGE);
            RootPage.Detail = MainPage.MenuPages[idPage];
            Init();
            // The flyout menu is closed only on Android.
            if (Device.RuntimePlatform == Device.Android)
            {
                RootPage.IsPresented = false;
            } 
        }
    }
}
