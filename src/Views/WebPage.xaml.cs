/*
 * A page whose TopBar title view has a back button. The button puts one of MainPage's cached menu
 * pages back into the detail area, chosen by the origin key given to Init.
 */
using System;
using RENROLIN.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebPage : ContentPage
    {
        TopBar topBar;
        string _from;

        /// <summary>
        /// Null whenever the application's MainPage is not a MainPage.
        /// </summary>
        private static MainPage RootPage { get => Application.Current.MainPage as MainPage; }

        public WebPage()
        {
            InitializeComponent();
            topBar = new TopBar(string.Empty, true);
            NavigationPage.SetTitleView(this, topBar);
            topBar.ic_back.Clicked += TopBarClicked;
        }

        /// <summary>
        /// Call after construction; until then the title is empty and the back button goes home.
        /// </summary>
        public void Init(string title, string from)
        {
            _from = from;
            topBar.txt_title.Text = title;
        }

        private void TopBarClicked(object sender, EventArgs e)
        {
            // Home is the fallback for any origin not matched below, including null.
            int newPageKey = (int)MyUtils._menuPage.home.Id;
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
            else if (_from == Constant.KEY_TICKET_PAGE)
            {
                newPageKey = (int)MyUtils._menuPage.ticket.Id;
            }
            else if (_from == Constant.KEY_DRAW_PAGE)
            {
                newPageKey = (int)MyUtils._menuPage.draw.Id;
            }
            // The chosen key must already be in MenuPages, or this lookup throws.
            RootPage.Detail = MainPage.MenuPages[newPageKey];
        }
    }
}
