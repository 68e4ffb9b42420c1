/*
 * Reads XML documents whose records sit directly under a Root element and turns them into
 * parameter, match, sponsor and player lists. Each list is stored as JSON in
 * Application.Current.Properties, and most also get a load timestamp. LoadParam should run before
 * LoadSponsor, because sponsor logo URLs are built from the parameter list it returns and from the
 * HTTP_URL_IMAGE property. The navigation helpers swap the Detail page of MainPage using menu ids
 * taken from _menuPage.
 */
using Xamarin.Forms;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Xml;
using RENROLIN.Views;
using System.Diagnostics;
using RENROLIN.Models;
using Newtonsoft.Json;

namespace RENROLIN.Utils
{
    partial class MyUtils
    {
        /// <summary>
        /// Supplies the ids of the web and pdf menu entries, which are used as keys into
        /// MainPage.MenuPages, so it must be assigned before WebPage or PdfPage is called.
        /// </summary>
        public static MenuPage _menuPage;

        /// <summary>
        /// Re-read on every access, and null when the application's main page is not a MainPage.
        /// </summary>
        private static MainPage RootPage => Application.Current.MainPage as MainPage;

        internal static void QuitApp()
        {
            // Closes the main window on every platform; only Android also goes through the
            // platform service, and the iOS branch adds nothing.
            Process.GetCurrentProcess().CloseMainWindow();

            if (Device.RuntimePlatform == Device.iOS)
            {
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                DependencyService.Get<IAndroidMethods>().CloseApp();
            }
        }

        /// <summary>
        /// Passes each Parameter attribute through CheckNull, then copies selected Param1 values
        /// into application properties under fixed keys.
        /// </summary>
        internal static List<ParameterModel> LoadParam(XmlDocument doc, string httpUrl)
        {
            string KEY_NODE = "Parameter";
            List<ParameterModel> myListParameter = new List<ParameterModel>();
            foreach (XmlNode node in doc.SelectNodes("/Root/" + KEY_NODE))
            {
                myListParameter.Add(new ParameterModel
                {
                    Code = CheckNull(node.Attributes[Constant.KEY_CODE]),
                    Description = CheckNull(node.Attributes[Constant.KEY_DESCRIPTION]),
                    Param1 = CheckNull(node.Attributes[Constant.KEY_PARAM1]),
                    Param2 = CheckNull(node.Attributes[Constant.KEY_PARAM2])
                });
            }
            Application.Current.Properties["PARAMETER_LIST"] = JsonConvert.SerializeObject(myListParameter);
            Application.Current.Properties["DAYNOTMP"] = GetParam1("DayNo", myListParameter);
            // The ?? fallbacks apply only when GetParam1 returns null, so the three refresh
            // entries always hold a string: "30", "120" or "300" by default.
            Application.Current.Properties["TIME_MATCH_REFRESH"] = GetParam1("TimeMatchRefresh", myListParameter) ?? "30";
            Application.Current.Properties["TIME_PLAYER_REFRESH"] = GetParam1("TimePlayerRefresh", myListParameter) ?? "120";
            Application.Current.Properties["TIME_PARAM_REFRESH"] = GetParam1("TimeParamRefresh", myListParameter) ?? "300";
            // Joined as httpUrl + KEY_SERVICES + "/" + Param1; a missing PlayersPicture value
            // concatenates as an empty string, leaving a URL that ends in "/".
            Application.Current.Properties["PHOTO_URL"] = httpUrl + Constant.KEY_SERVICES + "/" + GetParam1("PlayersPicture", myListParameter);
            Application.Current.Properties["FLAG_URL"] = httpUrl + Constant.KEY_SERVICES + "/" + GetParam1("Flag", myListParameter);
            Application.Current.Properties["PARAMETER_LIST"] = JsonConvert.SerializeObject(myListParameter);
            // Stamps when the parameters were last loaded.
            Application.Current.Properties["TIME_PARAM"] = DateTime.Now;

            return myListParameter;
        }

        internal static List<MatchModel> LoadMatch(XmlDocument doc)
        {
            string KEY_NODE = "Match";
            XmlNodeList nodeList = doc.SelectNodes("/Root/" + KEY_NODE);
            List<MatchModel> myListResult = new List<MatchModel>();
            foreach (XmlNode node in nodeList)
            {
                // Match nodes without a PlayerIdA attribute are skipped, so the list can be
                // shorter than the node count.
                if (node.Attributes["PlayerIdA"] == null)
                {
                    continue;
                }

                myListResult.Add(new MatchModel(node));
            }
            Application.Current.Properties["RESULT_LIST"] = JsonConvert.SerializeObject(myListResult);
            Application.Current.Properties["TIME_MATCH"] = DateTime.Now;
            return myListResult;
        }

        /// <summary>
        /// Every sponsor attribute is required, since a missing one makes .Value throw, and a
        /// non-numeric SponsorOrder makes int.Parse throw, aborting the whole load.
        /// </summary>
        internal static List<SponsorModel> LoadSponsor(XmlDocument doc, List<ParameterModel> myListParameter)
        {
            string KEY_NODE = "Sponsor";

            List<SponsorModel> myListSponsor = new List<SponsorModel>();
            foreach (XmlNode node in doc.SelectNodes("/Root/" + KEY_NODE))
            {
                myListSponsor.Add(new SponsorModel
                {
                    SponsorOrder = int.Parse(node.Attributes["SponsorOrder"].Value.Trim()),
                    Description = node.Attributes["Description"].Value.Trim(),
                    Logo = Application.Current.Properties["HTTP_URL_IMAGE"]?.ToString() + Constant.KEY_SERVICES + "/" + GetParam1("SponsorLogo", myListParameter) + node.Attributes["Logo"].Value.Trim(),
                    Sponsor = node.Attributes["Sponsor"].Value.Trim(),
                    InUse = (node.Attributes["InUse"].Value.Trim().Equals("1") ? true : false),
                    Url = node.Attributes["Url"].Value.Trim()
                });
            }
            Application.Current.Properties["SPONSOR_LIST"] = JsonConvert.SerializeObject(myListSponsor);

            return myListSponsor;
        }

        internal static List<PlayerModel> LoadPlayer(XmlDocument doc)
        {
            string KEY_NODE = "Player";
            XmlNodeList nodelist = doc.SelectNodes("/Root/" + KEY_NODE);
            List<PlayerModel> myListPlayer = new List<PlayerModel>();
            foreach (XmlNode node in nodelist)
            {
                // Every Player node is kept; parsing and validation are left to the PlayerModel
                // constructor.
                myListPlayer.Add(new PlayerModel(node));
            }
            Application.Current.Properties["PLAYERS_LIST"] = JsonConvert.SerializeObject(myListPlayer);
            Application.Current.Properties["TIME_PLAYER"] = DateTime.Now;
            return myListPlayer;
        }

        /// <summary>
        /// Codes 2, 4, 6 and 8 map to "1", and 3, 5, 7 and 9 map to "2". Any other value, including
        /// null, yields "0".
        /// </summary>
        internal static string GetWinner(string matchWinner)
        {
            string winner = "0";
            switch (matchWinner)
            {
                case "2":
                    winner = "1";
                    break;
                case "3":
                    winner = "2";
                    break;
                case "4":
                    winner = "1";
                    break;
                case "5":
                    winner = "2";
                    break;
                case "6":
                    winner = "1";
                    break;
                case "7":
                    winner = "2";
                    break;
                case "8":
                    winner = "1";
                    break;
                case "9":
                    winner = "2";
                    break;
            }
            return winner;
        }

        /// <summary>
        /// Returns the trimmed integer, for example " 3 " gives 3. Null makes Trim throw, and empty
        /// or non-numeric text makes Parse throw; both are caught and yield set 1.
        /// </summary>
        internal static int GetCurrentSet(string currentSet)
        {
            int div1;
            try
            {
                div1 = int.Parse(currentSet.Trim());
            }
            catch (Exception)
            {
                return 1;
            }
            return div1;
        }

        /// <summary>
        /// Returns the page instance already held by RootPage for one of four keys, or null when
        /// none matches; a null argument throws at Equals.
        /// </summary>
        internal static object GetPage(string page)
        {
            object oPage = null;
            if (page.Equals(Constant.KEY_HOME_PAGE))
            {
                oPage = RootPage.homePage;
            }
            if (page.Equals(Constant.KEY_OOP_PAGE))
            {
                oPage = RootPage.oopPage;
            }
            if (page.Equals(Constant.KEY_RESULT_PAGE))
            {
                oPage = RootPage.resultPage;
            }
            if (page.Equals(Constant.KEY_STAT_PAGE))
            {
                oPage = RootPage.statPage;
            }
            return oPage;
        }

        internal static void WebPage(string url, string page, string title)
        {
            // The id of the web menu entry keys the shared NavigationPage in MenuPages.
            int idWeb = (int)_menuPage.webPage.Id;
            // The WebPage and its NavigationPage are created and registered only once; later calls
            // reuse them and just re-initialise the title and page and change the URL.
            if (RootPage.webPage == null)
            {
                RootPage.webPage = new WebPage();
                MainPage.MenuPages.Add(idWeb, new NavigationPage(RootPage.webPage));
            }
            RootPage.webPage.Init(title, page);
            RootPage.webPage.Webview.Source = url;
            RootPage.Detail = MainPage.MenuPages[idWeb];
        }

        internal static void PdfPage(string url, string page, string title)
        {
            // A new PDFPage is built on every call, unlike the reused web page.
            PDFPage pdfPage = new PDFPage();
            pdfPage.Init(title, page, url);
            idPDF = (int)_menuPage.pdf.Id;
            try
            {
                // Removing the old entry first lets the Add below replace the page left by an
                // earlier call, and any exception from the removal is swallowed.
                MainPage.MenuPages.Remove(idPDF);
            }
            catch
            {
            }
            MainPage.MenuPages.Add(idPDF, new NavigationPage(pdfPage));

            RootPage.Detail = MainPage.MenuPages[idPDF];
        }
    }
}
