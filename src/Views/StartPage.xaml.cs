/*
 * Loads the data the app needs at start-up and then hands over to the main page. When the page
 * appears, a busy indicator is shown and the network and the server host (port 80) are checked; if
 * either check fails, the app is quit. Otherwise one XML document is fetched with the STARTPAGE
 * query, and each /Root table in it is turned into a model list. Each list is stored as JSON in
 * Application.Current.Properties for other pages to read. Parameters are parsed first because the
 * URLs, refresh times and sponsor loading that follow read them, and the newsletter button relies
 * on the DAYNOTMP value that Init stores.
 */
using System;
using System.Linq;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Collections.Generic;
using RENROLIN.Models;
using RENROLIN.Utils;
using Plugin.Connectivity.Abstractions;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartPage : ContentPage
    {
        private static readonly string TAG = typeof(StartPage).FullName;
        private string queryXmlUrl;
        private string httpUrl;
        private string httpUrlImage;
        private string httpServices;
        /// <summary>
        /// Filled by Init from the Parameter table and read again by the newsletter button handler,
        /// so the handler only finds values once Init has run.
        /// </summary>
        private List<ParameterModel> myListParameter = new List<ParameterModel>();
        private List<CourtModel> myListCourt = new List<CourtModel>();
        private List<EventModel> myListEvent = new List<EventModel> ();
        private List<RoundModel> myListRound = new List<RoundModel>();
        private List<OopDayModel> myListDay = new List<OopDayModel>();
        private MyService myService = new MyService();

        public StartPage()
        {
            InitializeComponent();
            TopBar topbar = new TopBar("", false);
            lblDigitalPartner.Text = AppResources.digitalPartner;
            NavigationPage.SetTitleView(this, topbar);
            // The three bases are joined later: PHOTO_URL, FLAG_URL and IMAGE_URL are httpUrlImage
            // + httpServices + a parameter value, so bases "A/" and "S/" with value "P" give
            // "A/S/P".
            httpUrl = Constant.KEY_HTTP + Constant.KEY_HTTP_SERVER + "/";
            httpUrlImage = Constant.KEY_HTTP_IMAGE + Constant.KEY_HTTP_SERVER + "/";
            httpServices = Constant.KEY_SERVICES + "/";
            // The query URL ends at "query=", so a query name can follow it directly.
            queryXmlUrl = httpUrl + Constant.KEY_HTTP_MOBUBIQXML + "user=" + Constant.KEY_USER + "&query=";
            // Stored already here so the value is present in the shared properties before Init
            // runs; Init writes the same value again.
            Application.Current.Properties["QUERY_URL"] = queryXmlUrl;
        }

        private void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
           // The chained assignment sets IsVisible first, then IsRunning to the same value, so the
           // spinner is never visible without running or the reverse.
           BusyIndicator.IsRunning =  BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // InitFirst is async void and is not awaited, so OnAppearing returns at once; the
            // indicator stays on until Init switches it off just before replacing the main page.
            SetBusyIndicator(true);
            InitFirst();
        }

        void Ib_egazette_Clicked(object sender, EventArgs e)
        {
            string dayNoTmp = Application.Current.Properties["DAYNOTMP"].ToString();
            // The newsletter is shown only when Param2 of the NewsLetterPDF parameter equals the
            // day number Init stored as DAYNOTMP; any other value gets an alert and no download.
            if (MyUtils.GetParam2("NewsLetterPDF", myListParameter) != dayNoTmp)
            {  
                DisplayAlert(AppResources.newsLetterDay, string.Empty, "OK");
                return;
            }
            // The file address is the Param1 of ServerAdress followed directly by the Param1 of
            // NewsLetterPDF, with no separator added, so the first value must end where the second
            // begins.
            string url = MyUtils.GetParam1("ServerAdress", myListParameter) + MyUtils.GetParam1("NewsLetterPDF", myListParameter);
            try
            {
                if (MyUtils.httpFileExist(url))
                {
                    
                    // iOS opens the file in a web page and Android in the PDF viewer; on any other
                    // platform nothing is shown even when the file exists.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        MyUtils.WebPage(url, Constant.KEY_NEWSLETTER_PAGE, AppResources.menu_newsLetter);

                    }

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        MyUtils.DisplayPDF(url);
                    }
                }
            }catch(Exception ex)
            {
                // Any exception from the existence check or from opening the file ends here, and
                // the alert shows the URL that was tried.
                DisplayAlert("Error loading PDF", url, "OK");
            }
        }

        private async void InitFirst()
        {
            IConnectivity connectivity = Plugin.Connectivity.CrossConnectivity.Current;
            if (!connectivity.IsConnected)
            {
                await DisplayAlert(AppResources.error, AppResources.noInternet, "OK");
                MyUtils.QuitApp();
            }
            // Checks the server host itself on port 80 with a 3000 ms timeout, since a device can
            // report a connection without reaching this host.
            var isReachable = await connectivity.IsRemoteReachable(Constant.KEY_HTTP_SERVER, 80, 3000);

            if (!isReachable)
            {
                await DisplayAlert(AppResources.error, AppResources.noInternet, "OK");
                MyUtils.QuitApp();
            }
            else
            {
               Init();
            }
        }
        private async void Init()
        {
            // A null document means the STARTPAGE query failed, so the app alerts and quits before
            // any table is read.
            var doc = await myService.Process(queryXmlUrl, "STARTPAGE");
            if (doc == null)
            {
                await DisplayAlert("ERROR", "CHECK YOUR INTERNET", "OK");
                MyUtils.QuitApp();
                return;
            }
            // This single timestamp is stored as TIME_PARAM, TIME_PLAYER and TIME_MATCH, so all
            // three loads share the same time; TIME below takes a fresh DateTime.Now instead.
            DateTime dt = DateTime.Now;
            XmlNodeList nnList;
            string table = "Parameter";
            nnList = doc.SelectNodes("/Root/" + table);
            foreach (XmlNode node in nnList)
            {
                // Attributes go through CheckNull here, while tables such as CourtInfo read .Value
                // directly; XmlAttributeCollection returns null for a missing attribute, so there
                // a missing attribute throws NullReferenceException.
                myListParameter.Add(new ParameterModel()
                {
                    Code = MyUtils.CheckNull(node.Attributes[Constant.KEY_CODE]),
                    Description = MyUtils.CheckNull(node.Attributes[Constant.KEY_DESCRIPTION]),
                    Param1 = MyUtils.CheckNull(node.Attributes[Constant.KEY_PARAM1]),
                    Param2 = MyUtils.CheckNull(node.Attributes[Constant.KEY_PARAM2])
                });
            }
            Application.Current.Properties["TIME"] = DateTime.Now;
            Application.Current.Properties["QUERY_URL"] = queryXmlUrl;
            Application.Current.Properties["HTTP_URL"] = httpUrl;
            Application.Current.Properties["HTTP_URL_IMAGE"] = httpUrlImage;
            Application.Current.Properties["DAYNOTMP"] = MyUtils.GetParam1("DayNo", myListParameter);
            // When GetParam1 returns null the refresh times fall back to "30", "120" and "300";
            // they are stored as strings, not numbers.
            Application.Current.Properties["TIME_MATCH_REFRESH"] = MyUtils.GetParam1("TimeMatchRefresh", myListParameter) ?? "30";
            Application.Current.Properties["TIME_PLAYER_REFRESH"] = MyUtils.GetParam1("TimePlayerRefresh", myListParameter) ?? "120";
            Application.Current.Properties["TIME_PARAM_REFRESH"] = MyUtils.GetParam1("TimeParamRefresh", myListParameter) ?? "300";
            Application.Current.Properties["PHOTO_URL"] = httpUrlImage + httpServices + MyUtils.GetParam1("PlayersPicture", myListParameter);
            Application.Current.Properties["FLAG_URL"] = httpUrlImage + httpServices + MyUtils.GetParam1("Flag", myListParameter);
            Application.Current.Properties["IMAGE_URL"] = httpUrlImage + httpServices + MyUtils.GetParam1("Image", myListParameter);
            // The whole parameter list is also kept as JSON so other pages can look up values
            // without refetching.
            Application.Current.Properties["PARAMETER_LIST"] = JsonConvert.SerializeObject(myListParameter);
            Application.Current.Properties["TIME_PARAM"] = dt;



            table = "CourtInfo";
            nnList = doc.SelectNodes("/Root/" + table);
            foreach (XmlNode node in nnList)
            {
                myListCourt.Add(new CourtModel()
                {
                    CourtId = node.Attributes["CourtId"].Value,
                    Description = node.Attributes[Constant.KEY_DESCRIPTION].Value
                });
            }
            Application.Current.Properties["COURT_LIST"] = JsonConvert.SerializeObject(myListCourt);
            
            table = "CalendarLanguage";
            nnList = doc.SelectNodes("/Root/" + table);
            // This list is used for the calendar names and then cleared and reused for the event
            // names.
            List<LanguageModel> listdata = new List<LanguageModel>();
            foreach (XmlNode node in nnList)
            {
                listdata.Add(new LanguageModel()
                {
                    DayNo = node.Attributes["DayNo"].Value.Trim(),
                    LangEn = node.Attributes["LangEn"].Value.Trim(),
                    LangFr = node.Attributes["LangFr"].Value.Trim(),
                    LangDe = node.Attributes["LangDe"].Value.Trim(),
                    LangIt = node.Attributes["LangIt"].Value.Trim(),
                    LangEs = node.Attributes["LangEs"].Value.Trim(),
                    LangCn = node.Attributes["LangCn"].Value.Trim()
                });
            }
            table = "Calendar";
            nnList = doc.SelectNodes("/Root/" + table);
            LanguageModel lm = null;
            foreach (XmlNode node in nnList)
            {
                // Starts from an empty LanguageModel so a day with no matching CalendarLanguage
                // row still has an object to read; the loop keeps the first row whose DayNo
                // matches.
                lm = new LanguageModel();
                for (var i = 0; i < listdata.Count; i++)
                {
                    if (listdata.ElementAt(i).DayNo.Equals(MyUtils.CheckNull(node.Attributes["DayNo"])))
                    {
                        lm = listdata.ElementAt(i);
                        break;
                    }
                }
                
                var dayText = MyUtils.CheckNull(node.Attributes["DayText"]);
                myListDay.Add(new OopDayModel()
                {
                    DayNo = MyUtils.CheckNull(node.Attributes["DayNo"]),
                    DayText = dayText,
                    CalDate = MyUtils.CheckNull(node.Attributes["CalDate"]),
                    LangEn = lm.LangEn != null ? lm.LangEn.Trim() : dayText,
                    LangFr = lm.LangFr != null ? lm.LangFr.Trim() : dayText,
                    LangDe = lm.LangDe != null ? lm.LangDe.Trim() : dayText,
                    LangIt = lm.LangIt != null ? lm.LangIt.Trim() : dayText,
                    LangEs = lm.LangEs != null ? lm.LangEs.Trim() : dayText,
                    LangCn = lm.LangCn != null ? lm.LangCn.Trim() : dayText
                });
            }


            Application.Current.Properties["DAY_LIST"] = JsonConvert.SerializeObject(myListDay);


            //  LANGUAGE
            listdata.Clear();
            table = "EventLanguage";
            nnList = doc.SelectNodes("/Root/" + table);
            foreach (XmlNode node in nnList)
            {
                listdata.Add(new LanguageModel()
                {
                    EventCode = node.Attributes["EventCode"].Value,
                    LangEn = node.Attributes["LangEn"].Value.Trim(),
                    LangFr = node.Attributes["LangFr"].Value.Trim(),
                    LangDe = node.Attributes["LangDe"].Value.Trim(),
                    LangIt = node.Attributes["LangIt"].Value.Trim(),
                    LangEs = node.Attributes["LangEs"].Value.Trim(),
                    LangCn = node.Attributes["LangCn"].Value.Trim()
                });
            }
            table = "Event";
            nnList = doc.SelectNodes("/Root/" + table);
            foreach (XmlNode node in nnList)
            {
                // Events are matched to EventLanguage rows by EventCode, first match wins; unlike
                // days, missing names become "" rather than a fallback text.
                lm = new LanguageModel();
                for (var i = 0; i < listdata.Count; i++)
                {
                    if (listdata.ElementAt(i).EventCode.Equals(node.Attributes["EventCode"].Value))
                    {
                        lm = listdata.ElementAt(i);
                        break;
                    }
                }
                var value = 32;
                try
                {
                    int.TryParse(node.Attributes["DrawSize"].Value, out value);
                    // A missing attribute makes .Value throw inside this try, and the catch alerts
                    // with "Enter Event" and quits the app.
                    myListEvent.Add(new EventModel()
                    {
                        EventCode = node.Attributes["EventCode"].Value,
                        EventId = node.Attributes["EventId"].Value,
                        Description = node.Attributes["Description"].Value,
                        DrawSize = value,
                        IsDouble = node.Attributes["IsDouble"].Value,
                        Gender = node.Attributes["Gender"].Value,
                        LangEn = lm.LangEn != null ? lm.LangEn : "",
                        LangFr = lm.LangFr != null ? lm.LangFr : "",
                        LangDe = lm.LangDe != null ? lm.LangDe : "",
                        LangIt = lm.LangIt != null ? lm.LangIt : "",
                        LangEs = lm.LangEs != null ? lm.LangEs : "",
                        LangCn = lm.LangCn != null ? lm.LangCn : ""
                    });
                }
                catch {
                    await DisplayAlert("ERROR", "Enter " + table, "OK");
                    MyUtils.QuitApp();
                }
            }
            Application.Current.Properties["EVENT_LIST"] = JsonConvert.SerializeObject(myListEvent);

            

            table = "Round";
            nnList = doc.SelectNodes("/Root/" + table);
            foreach (XmlNode node in nnList)
            {
                // EventCode is required and read with .Value; every other attribute becomes ""
                // when absent.
                myListRound.Add(new RoundModel()
                {
                    EventCode = node.Attributes["EventCode"].Value.Trim(),
                    RoundNo = node.Attributes["RoundNo"] != null ? node.Attributes["RoundNo"].Value.Trim() : "",
                    LangEn = node.Attributes["LangEn"] != null ? node.Attributes["LangEn"].Value.Trim() : "",
                    LangFr = node.Attributes["LangFr"] != null ? node.Attributes["LangFr"].Value.Trim() : "",
                    LangDe = node.Attributes["LangDe"] != null ? node.Attributes["LangDe"].Value.Trim() : "",
                    LangIt = node.Attributes["LangIt"] != null ? node.Attributes["LangIt"].Value.Trim() : "",
                    LangEs = node.Attributes["LangEs"] != null ? node.Attributes["LangEs"].Value.Trim() : "",
                    LangCn = node.Attributes["LangCn"] != null ? node.Attributes["LangCn"].Value.Trim() : ""
                });
            }
            Application.Current.Properties["ROUND_LIST"] = JsonConvert.SerializeObject(myListRound);
            // Called here, after the Parameter table has been parsed, because it takes the filled
            // parameter list along with the document.
            MyUtils.LoadSponsor(doc, myListParameter);
            table = "Player";
            nnList = doc.SelectNodes("/Root/" + table);
            List<PlayerModel> myListPlayer = new List<PlayerModel>();
            foreach (XmlNode node in nnList)
            {
                // Each PlayerModel reads its own fields from the node.
                myListPlayer.Add(new PlayerModel(node));
            }
            Application.Current.Properties["PLAYERS_LIST"] = JsonConvert.SerializeObject(myListPlayer);
            Application.Current.Properties["TIME_PLAYER"] = dt;

            table = "ManualMatch";
            List<ManualMatchModel> listManualMatch = new List<ManualMatchModel>();
            nnList = doc.SelectNodes("/Root/" + table);
            foreach (XmlNode node in nnList)
            {
                // Index 0 holds set 1 and index 4 holds set 5 for each side, so both arrays always
                // have five entries whether or not the sets were played.
                var score_a = new string[5] {
                                MyUtils.CheckNull(node.Attributes["s1A"]),
                                MyUtils.CheckNull(node.Attributes["s2A"]),
                                MyUtils.CheckNull(node.Attributes["s3A"]),
                                MyUtils.CheckNull(node.Attributes["s4A"]),
                                MyUtils.CheckNull(node.Attributes["s5A"]) };
                var score_b = new string[5] {
                                MyUtils.CheckNull(node.Attributes["s1B"]),
                                MyUtils.CheckNull(node.Attributes["s2B"]),
                                MyUtils.CheckNull(node.Attributes["s3B"]),
                                MyUtils.CheckNull(node.Attributes["s4B"]),
                                MyUtils.CheckNull(node.Attributes["s5B"]) };
                listManualMatch.Add(new ManualMatchModel
                {
                    Mc = node.Attributes["mc"].Value.Trim(),
                    Score_A = score_a,
                    Score_B = score_b,
                    CurrentSet = MyUtils.CheckNull(node.Attributes["currentSet"])
                });
            }
            Application.Current.Properties["MANUALMATCH_LIST"] = JsonConvert.SerializeObject(listManualMatch);

            table = "Match";
            nnList = doc.SelectNodes("/Root/" + table);
            List<MatchModel> myListMatch = new List<MatchModel>();
            foreach (XmlNode node in nnList)
            {
                // Match rows without a PlayerIdA attribute are skipped and never reach
                // RESULT_LIST.
                if(node.Attributes["PlayerIdA"] != null)
                {
                    myListMatch.Add(new MatchModel(node));
                }
            }
            Application.Current.Properties["RESULT_LIST"] = JsonConvert.SerializeObject(myListMatch);
            Application.Current.Properties["TIME_MATCH"] = dt;
            SetBusyIndicator(false);
            // Replacing Application.Current.MainPage makes MainPage the new root, so this page
            // leaves the navigation and cannot be returned to.
            Application.Current.MainPage = new MainPage();
        }
    }
}
