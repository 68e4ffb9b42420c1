/*
 * Shows a document page under a custom top bar and returns to the page it came from when the bar's
 * back button is pressed. The constructor builds the bar and wires its back button before the XAML
 * content loads. Init then supplies the title, an origin key and a URL, and the origin key kept in
 * _from is what TopBarClicked maps to a MainPage.MenuPages entry.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Forms9Patch;
using Xamarin.Forms.Xaml;
using RENROLIN.Utils;

namespace RENROLIN.Views
{
    
    	[XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PDFPage : Xamarin.Forms.ContentPage
    {
        TopBar topBar;
        public string _from;
        private static readonly string TAG =
            MethodBase.GetCurrentMethod().DeclaringType.Name;

        private static MainPage RootPage { get => Xamarin.Forms.Application.Current.MainPage as MainPage; }

        public PDFPage()
        {
            topBar = new TopBar(AppResources.menu_player, true);

            Xamarin.Forms.NavigationPage.SetTitleView(this, topBar);
            // Removing the handler before adding it keeps exactly one TopBarClicked subscription
            // on the button.
            topBar.ic_back.Clicked -= TopBarClicked;
            topBar.ic_back.Clicked += TopBarClicked;
            InitializeComponent();
        }

        public void Init(string title,string from, string url) {
            // Visibility is reset on every call, so an earlier newsletter Init does not leave the
            // back button hidden.
            topBar.ic_back.IsVisible = true;
            _from = from;
            topBar.txt_title.Text = title;
            if (title.Equals(AppResources.menu_newsLetter))
            {
                topBar.ic_back.IsVisible = false;
            }
            // Only Android receives the URL and zoom settings; elsewhere the viewer's Uri is left
            // unchanged.
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                pdfView.Uri = url;
                // Pinch zoom is enabled while the on-screen zoom buttons stay hidden.
                pdfView.On<Xamarin.Forms.PlatformConfiguration.Android>().EnableZoomControls(true);
                pdfView.On<Xamarin.Forms.PlatformConfiguration.Android>().DisplayZoomControls(false);
            }
        }

        private void TopBarClicked(object sender, EventArgs e)
        {
            int menuKey = (int)MyUtils._menuPage.pdf.Id; 
            // The pdf entry is dropped before the lookup, so it stays removed even if navigation
            // fails.
            MainPage.MenuPages.Remove(menuKey);
            try
            {
                // Zero is the fallback key when _from matches none of the constants.
                int newPageKey = 0;
                if (_from == Constant.KEY_PLAYER_PAGE)
                {
                    newPageKey = (int)MyUtils._menuPage.playerWay.Id;
                }
                else if (_from == Constant.KEY_SPONSOR_PAGE)
                {
                    newPageKey = (int)MyUtils._menuPage.sponsor.Id;
                }
                else if (_from == Constant.KEY_SOCIAL_NETWORK_PAGE)
                {
                    newPageKey = (int)MyUtils._menuPage.social.Id;
                }
                else if (_from == Constant.KEY_DRAW_PAGE)
                {
                    newPageKey = (int)MyUtils._menuPage.draw.Id;
                }
                else if (_from == Constant.KEY_HOME_PAGE)
                {
                    newPageKey = (int)MyUtils._menuPage.home.Id;
                }

                // A missing key throws, and the empty catch leaves Detail unchanged.
                RootPage.Detail = MainPage.MenuPages[newPageKey];
            }
            catch (Exception) { }

        }
    }
}
