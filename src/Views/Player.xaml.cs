/*
 * Handles taps in a player list by highlighting the tapped cell and clearing the previous
 * highlight, then showing the selected player on a shared detail page. That page is built on the
 * first tap, stored in the main page's menu dictionary under the player-way menu id, and reused
 * afterwards.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RENROLIN.Utils;
using RENROLIN.Models;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Player : ContentView
    {
        private static MainPage RootPage => Application.Current.MainPage as MainPage;
        /// <summary>
        /// Cell highlighted by the previous tap, kept so its background can be reset on the next
        /// tap.
        /// </summary>
        ViewCell lastCell;
        ColorTypeConverter converter;
        private Color selectedColor;
        public Player()
        {
            converter = new ColorTypeConverter();
            selectedColor = (Color)Application.Current.Resources["SecondaryColor"];
            InitializeComponent();
            
        }



        private void ViewCell_Tapped(object sender, EventArgs e)
        {
            if (lastCell != null)
            {
                lastCell.View.BackgroundColor = Color.Transparent;
            }
            var viewCell = (ViewCell)sender;
            // A cell is recorded only when it has a view to color.
            if (viewCell.View != null)
            {
                viewCell.View.BackgroundColor = selectedColor;
                lastCell = viewCell;
            }

            var player = (PlayerModel)playerList.SelectedItem;
            // The player-way menu id is the dictionary key for the detail page.
            var idx = (int)MyUtils._menuPage.playerWay.Id;
            if(RootPage.playerWayPage == null)
            {
                RootPage.playerWayPage = new PlayerWayPage();
                MainPage.MenuPages.Add(idx, new NavigationPage(RootPage.playerWayPage));
            }

            RootPage.Detail = MainPage.MenuPages[idx];
            // On Android the menu pane is closed after switching pages.
            if (Device.RuntimePlatform == Device.Android)
                RootPage.IsPresented = false;
            // The same page instance is refilled on every tap with the newly selected player.
            RootPage.playerWayPage.FillPlayer(player);
        }
    }
}
