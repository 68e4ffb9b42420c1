/*
 * Shows a ticket popup whose category text and clickable image come from a list of parameters. The
 * list is read from stored JSON in the constructor, then rebuilt each time the page appears:
 * fetched from the server as XML once the stored timestamp is older than the refresh interval,
 * otherwise re-read from storage. Clicking the image opens the ticket web address.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Forms9Patch;
using Newtonsoft.Json;
using RENROLIN.Models;
using RENROLIN.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketPage : ContentPage
    {
        private static readonly string TAG = MethodBase.GetCurrentMethod().DeclaringType.Name;

        private TopBar topBar;
        private string httpUrl;
        private string queryXmlUrl;

        private static MainPage RootPage
        {
            get { return Application.Current.MainPage as MainPage; }
        }

        List<ParameterModel> myListParameter = new List<ParameterModel>();

        private MyService myService = new MyService();

        public TicketPage()
        {
            httpUrl = Constant.KEY_HTTP + Constant.KEY_HTTP_SERVER + "/";
            // The URL ends with an empty query value and is passed to the service unchanged.
            queryXmlUrl = httpUrl + Constant.KEY_HTTP_MOBUBIQXML + "user=" + Constant.KEY_USER + "&query=";
            // The Properties indexer throws if PARAMETER_LIST was never stored.
            myListParameter = JsonConvert.DeserializeObject<List<ParameterModel>>(Application.Current.Properties["PARAMETER_LIST"].ToString());
            InitializeComponent();
            topBar = new TopBar(AppResources.menu_ticket,
                                false);
            NavigationPage.SetTitleView(this, topBar);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            this.Init();
        }

        /// <summary>
        /// OnAppearing does not wait for this method, so the page can show before the parameters
        /// arrive.
        /// </summary>
        public async void Init()
        {
            DateTime dtNow = DateTime.Now;
            int time_param_refresh = int.Parse(Application.Current.Properties["TIME_PARAM_REFRESH"].ToString());
            DateTime dtParam = DateTime.Parse(Application.Current.Properties["TIME_PARAM"].ToString());
            var ts = dtNow.Subtract(dtParam);
            myListParameter = new List<ParameterModel>();
            // Example: with a refresh of 3600 seconds and TIME_PARAM 3601 seconds old, the list is
            // fetched; at exactly 3600 seconds the stored list is used.
            if (ts.TotalSeconds > time_param_refresh)
            {
                string xmlTag = "Param";
                var xmlDoc = await myService.Process(queryXmlUrl, xmlTag);
                myListParameter = MyUtils.LoadParam(xmlDoc, httpUrl);
            }
            else
            {
                myListParameter = JsonConvert.DeserializeObject<List<ParameterModel>>(Application.Current.Properties["PARAMETER_LIST"].ToString());
            }
            iconeTop.Source = "ic_ticket.png";
            iconBottom.Source = "ic_web.png";
            iconBottomRight.Source = Constant.KEY_HTTP_IMAGE + Constant.KEY_HTTP_SERVER + "/" + Constant.KEY_SERVICES + "/" + MyUtils.GetParam1("Image", myListParameter) + MyUtils.GetParam1("TicketImage", myListParameter);

            txt_popupTitle.Text = AppResources.ticket;
            txt_l1.Text = MyUtils.GetParam1("TicketCategory", myListParameter);

            // Removing the handler before adding it keeps exactly one subscription, however many
            // times the page appears.
            iconBottomRight.Clicked -= Btn_Clicked;
            iconBottomRight.Clicked += Btn_Clicked;
        }

        void Btn_Clicked(object sender, EventArgs e)
        {
            // Reads the list as last set by Init.
            MyUtils.WebPage(MyUtils.GetParam1("TicketAddress",myListParameter), Constant.KEY_TICKET_PAGE, AppResources.menu_ticket);
            if (Device.RuntimePlatform == Device.Android)
            {
                RootPage.IsPresented = false;
            }
        }
    }
}
