/*
 * Hosts the side menu and the detail area. Each menu destination's page is built the first time it
 * is picked and cached in a static dictionary, wrapped in a NavigationPage and keyed by the menu
 * item's integer id. The constructor replaces that dictionary and seeds it with the home page, so
 * it must run before NavigateFromMenu or any other reader of MenuPages. Picking Information caches
 * nothing: it opens a web page through MyUtils and closes the menu.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RENROLIN.Models;
using RENROLIN.Utils;
using Xamarin.Forms;

namespace RENROLIN.Views
{
    public class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Static so that other pages can put a cached page back into Detail; creating another
        /// MainPage starts a fresh dictionary.
        /// </summary>
        public static Dictionary<int, NavigationPage> MenuPages;

        public HomePage homePage;
        public OopPage oopPage;
        public ResultPage resultPage;
        public StatPage statPage;
        public WebPage webPage;
        public PlayerWayPage playerWayPage;
        public QuizQuestionPage quizQuestionPage;
        public QuizResultPage quizResultPage;

        public MainPage()
        {
            MenuPages = new Dictionary<int, NavigationPage>();
            Master = new MenuPage();
            homePage = new HomePage();
            MenuPages.Add((int)MenuItemType.Home, new NavigationPage(homePage));
            Detail = MenuPages[(int)MenuItemType.Home];
        }

        public async Task NavigateFromMenu(int id)
        {
            if (!MenuPages.ContainsKey(id))
            {
                switch (id)
                {
                    case (int)MenuItemType.Home:
                        // The constructor already caches Home, so this branch runs only if that
                        // entry is gone.
                        MenuPages.Add(id, new NavigationPage(homePage = new HomePage()));
                        break;
                    case (int)MenuItemType.Oop:
                        MenuPages.Add(id, new NavigationPage(oopPage = new OopPage()));
                        break;
                    case (int)MenuItemType.Result:
                        MenuPages.Add(id, new NavigationPage(resultPage = new ResultPage()));
                        break;
                    case (int)MenuItemType.Draw:
                        MenuPages.Add(id, new NavigationPage(new DrawPage()));
                        break;
                    case (int)MenuItemType.Player:
                        MenuPages.Add(id, new NavigationPage(new PlayerPage()));
                        break;
                    case (int)MenuItemType.Sponsor:
                        MenuPages.Add(id, new NavigationPage(new SponsorPage()));
                        break;
                    case (int)MenuItemType.Ticket:
                        MenuPages.Add(id, new NavigationPage(new TicketPage()));
                        break;
                    case (int)MenuItemType.NewsLetter:
                        MenuPages.Add(id, new NavigationPage(new NewsLetterPage()));
                        break;
                    case (int)MenuItemType.SocialNetwork:
                        MenuPages.Add(id, new NavigationPage(new SocialNetworkPage()));
                        break;
                    case (int)MenuItemType.Quiz:
                        MenuPages.Add(id, new NavigationPage(new QuizPage()));
                        break;
                    case (int)MenuItemType.Information:
                        // Reads the parameter list stored as JSON under PARAMETER_LIST; if that
                        // property was never set, the indexer throws.
                        var myListParameter = JsonConvert.DeserializeObject<List<ParameterModel>>(Application.Current.Properties["PARAMETER_LIST"].ToString());
                        MyUtils.WebPage(MyUtils.GetParam1("InformationAddress", myListParameter), Constant.KEY_INFORMATION_PAGE, AppResources.menu_information);
                        IsPresented = false;
                        // Returns before the lookup below, so Information never enters MenuPages
                        // and Detail stays as it was.
                        return;
                }
            }

            // An id that is neither cached nor handled above has no entry, and this indexer throws
            // KeyNotFoundException.
            var newPage = MenuPages[id];
            // Picking the page already shown changes nothing, and the menu is left as it is.
            if (newPage != null && Detail != newPage)
            {
                Detail = newPage;

                // On Android the menu closes 100 ms after Detail is swapped; elsewhere it closes
                // at once.
                if (Device.RuntimePlatform == Device.Android)
                    await Task.Delay(100);

                IsPresented = false;
            }
        }
    }
}
