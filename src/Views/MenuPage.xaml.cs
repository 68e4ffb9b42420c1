/*
 * Localised side menu: the constructor reads the stored user language, applies the matching
 * culture to the resources and current thread, builds the menu entries with translated titles and
 * shows eleven of them in a list whose selections go to the main page's NavigateFromMenu as
 * integer ids. The language button stores a new language, writes the ini file and replaces the
 * whole main page, so a fresh menu is built under the new culture. Tapping a cell highlights it
 * and clears the cell highlighted before.
 */
using System.Collections.Generic;
using System.Threading;
using RENROLIN.Models;
using Xamarin.Forms;
using RENROLIN.Utils;
using Plugin.Connectivity;
using Forms9Patch;
using System.Globalization;
using Xamarin.Forms.Internals;
using System;

namespace RENROLIN.Views
{
    public partial class MenuPage : ContentPage
    {
        /// <summary>
        /// Read on each access, so it follows whatever page is currently set as the application's
        /// main page.
        /// </summary>
        MainPage RootPage { get => Application.Current.MainPage as MainPage; }

        List<ParameterModel> myListParameter = new List<ParameterModel>();

        public List<HomeMenuItem> menuItems;
        public HomeMenuItem stat;
        public HomeMenuItem pdf;
        public HomeMenuItem home;
        public HomeMenuItem oop;
        public HomeMenuItem player;
        public HomeMenuItem playerWay;
        public HomeMenuItem result;
        public HomeMenuItem draw;
        public HomeMenuItem sponsor;
        public HomeMenuItem information;
        public HomeMenuItem newsLetter;
        public HomeMenuItem social;
        public HomeMenuItem quiz;
        public HomeMenuItem quizQuestion;
        public HomeMenuItem quizResult;
        public HomeMenuItem ticket;
        public HomeMenuItem webPage;
        ViewCell lastCell;

        ColorTypeConverter converter;
        Color selectedColor;

        public MenuPage()
        {
            // The "USER_LANGUAGE" entry must already exist in the application properties, since
            // the dictionary indexer is used with no fallback.
            string userLanguage = Application.Current.Properties["USER_LANGUAGE"].ToString();
            converter = new ColorTypeConverter();
            selectedColor = (Color)Application.Current.Resources["SecondaryColor"];

            // Only "FR" or "EN", compared after uppercasing, choose a culture; any other value
            // leaves CI null.
            CultureInfo CI = null;
            if (userLanguage.ToUpper().Equals("FR"))
            {
                CI = new CultureInfo("fr-FR");
            }
            if (userLanguage.ToUpper().Equals("EN"))
            {
                CI = new CultureInfo("en-US");
            }

            // Set before the items below are built, because each Title reads its AppResources
            // string at construction time.
            AppResources.Culture = CI;
            Thread.CurrentThread.CurrentCulture = CI;
            Thread.CurrentThread.CurrentUICulture = CI;
            // Registers this instance in a static field of MyUtils for use elsewhere.
            MyUtils._menuPage = this;

            home = new HomeMenuItem{ Id = MenuItemType.Home, Title = AppResources.menu_home, Icon = "ic_home.png" };
            oop = new HomeMenuItem { Id = MenuItemType.Oop, Title = AppResources.menu_oop, Icon = "ic_oop.png" };
            result = new HomeMenuItem { Id = MenuItemType.Result, Title = AppResources.menu_result, Icon = "ic_results.png" };
            draw = new HomeMenuItem { Id = MenuItemType.Draw, Title = AppResources.menu_draw, Icon = "ic_draw.png" };
            player = new HomeMenuItem { Id = MenuItemType.Player, Title = AppResources.menu_player, Icon = "ic_players.png" };
            // playerWay, quizQuestion, quizResult, webPage, stat and pdf are built but not added
            // to menuItems, so they never appear in the list; they remain reachable through the
            // public fields.
            playerWay = new HomeMenuItem { Id = MenuItemType.PlayerWay, Title = AppResources.menu_player, Icon = "ic_players.png" };
            sponsor = new HomeMenuItem { Id = MenuItemType.Sponsor, Title = AppResources.menu_sponsor, Icon = "ic_sponsors.png" };
            ticket = new HomeMenuItem { Id = MenuItemType.Ticket, Title = AppResources.menu_ticket, Icon = "ic_ticket.png" };
            information = new HomeMenuItem { Id = MenuItemType.Information, Title = AppResources.menu_information, Icon = "ic_information.png" };
            newsLetter = new HomeMenuItem { Id = MenuItemType.NewsLetter, Title = AppResources.menu_newsLetter, Icon = "ic_newsLetter.png" };
            social = new HomeMenuItem { Id = MenuItemType.SocialNetwork, Title = AppResources.menu_socialNetwork, Icon = "ic_social.png" };
            quiz = new HomeMenuItem { Id = MenuItemType.Quiz, Title = AppResources.menu_quiz, Icon = "ic_quiz.png" };
            quizQuestion = new HomeMenuItem { Id = MenuItemType.QuizQuestion, Title = AppResources.menu_quiz, Icon = "" };
            quizResult = new HomeMenuItem { Id = MenuItemType.QuizResult, Title = AppResources.menu_quiz, Icon = "" };
            webPage = new HomeMenuItem { Id = MenuItemType.WebPage, Title = AppResources.menu_player, Icon = "" };
            stat = new HomeMenuItem { Id = MenuItemType.Stat, Title = AppResources.menu_statistic, Icon = "" };
            pdf = new HomeMenuItem { Id = MenuItemType.Pdf, Title = AppResources.menu_draw, Icon = "" };

            // The order of this list is the order in which the entries are displayed.
            menuItems = new List<HomeMenuItem>
            {
                home,
                oop,
                result,
                draw,
                player,
                sponsor,
                information,
                ticket,
                newsLetter,
                quiz,
                social,
            };

            // Must run before ListViewMenu and ic_language are used, as these elements are created
            // from the XAML here.
            InitializeComponent();

            ListViewMenu.ItemsSource = menuItems;
            ic_language.Source = MyUtils.SetLIconLanguage(userLanguage, true);
            
            // Height is ten units per item, so the eleven entries give a request of 110.
            ListViewMenu.HeightRequest = (menuItems.Count * 10);

            ListViewMenu.ItemSelected += async (sender, e) =>
            {
                // SelectedItem is null when the selection is cleared, and then no navigation
                // happens.
                if (e.SelectedItem == null)
                    return;

                // The MenuItemType value is passed on as its integer for NavigateFromMenu.
                var id = (int)((HomeMenuItem)e.SelectedItem).Id;


                await RootPage.NavigateFromMenu(id);
            };

        }

        void Ic_language_Clicked(Object sender, EventArgs e)
        {
            // Steps run in order: update the language, persist it, then rebuild the main page so
            // the new culture is used.
            MyUtils.SetLanguage(Application.Current.Properties["USER_LANGUAGE"].ToString(), true);
            MyUtils.WriteIniFile();
            Application.Current.MainPage = new MainPage();
        }

        /// <summary>
        /// lastCell holds the only highlighted cell, so at most one cell is coloured at a time.
        /// </summary>
        void ViewCell_Tapped(Object sender, EventArgs e)
        {
            if (lastCell != null)
            {
                lastCell.View.BackgroundColor = Color.Transparent;
            }

            var viewCell = (ViewCell)sender;
            // A cell with no View is not highlighted and does not replace lastCell, so the earlier
            // highlight has still been cleared.
            if (viewCell.View != null)
            {
                viewCell.View.BackgroundColor = selectedColor;
                lastCell = viewCell;
            }
        }
    }
}
