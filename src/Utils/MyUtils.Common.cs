using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Newtonsoft.Json;
using RENROLIN.Models;
using RENROLIN.Views;
using Xamarin.Forms;

namespace RENROLIN.Utils
{
    partial class MyUtils
    {
        private static readonly string TAG = typeof(MyUtils).FullName;
        private static int idPDF = -1;

        /// <summary>
        /// Functions to check if a file explicitely exist or not on the server
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        internal static bool URLExists(string url)
        {
            bool result = true;
            if (url.Length > 0)
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Timeout = 1200; // miliseconds
                webRequest.Method = "HEAD";
                try
                {
                    webRequest.GetResponse().Dispose();
                }
                catch 
                {
                    result = false;
                }
            }
            else
                return false;
            return result;
        }

        /// <summary>
        /// get the state of the match in readable string
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal static string GetMatchState(string ms, string msg)
        {
            string matchState = "";

            switch (ms.Trim())
            {
                case "":
                    matchState = msg;
                    break;
                case "F":
                    matchState = AppResources.finished;
                    break;
                case "C":
                    matchState = AppResources.umpireOnCourt;
                    break;
                case "g":
                    matchState = AppResources.playersOncourt;
                    break;
                case "W":
                    matchState = AppResources.warmup;
                    break;
                case "P":
                    matchState = AppResources.live;
                    break;
                case "S":
                    matchState = AppResources.suspended;
                    break;

            }
            return matchState;
        }

        /// <summary>
        /// Compute the score of a player from the matches.txt
        /// </summary>
        /// <param name="player"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static string[] GetScore(string player, XmlNode item)
        {
            string[] arrayScoreA = new string[6];

            arrayScoreA[0] = item.Attributes["pt" + player].Value ?? "";

            for (int j = 1; j < arrayScoreA.Length; j++)
            {
                arrayScoreA[j] = item.Attributes["s" + j.ToString() + player].Value ?? "";
            }
            return arrayScoreA;
        }

        /// <summary>
        /// Missing attribute gives "", otherwise the value trimmed.
        /// </summary>
        internal static string CheckNull(XmlAttribute n)
        {
            if (n == null)
            {
                return string.Empty;
            }
            else
                return n.Value.Trim();
        }

        /// <summary>
        /// Truncates to at most l characters, e.g. ("Nadal", 3) gives "Nad".
        /// </summary>
        internal static string GetShortName(string n, int l)
        {

            if (n.Length > l)
                return n.Substring(0, l);

            return n;

        }

        /// <summary>
        /// "mt" is required; an absent set leaves null here, whereas MatchModel's inline MatchTime
        /// uses "".
        /// </summary>
        public static string[] GetSetTime(XmlNode item)
        {
            string unitMn = " mn";

            string[] arrayTimeA = new string[6];
            arrayTimeA[0] = item.Attributes["mt"].Value ?? "";

            for (int i = 1; i < arrayTimeA.Length; i++)
            {
                if (item.Attributes["st" + i.ToString()] != null)
                    arrayTimeA[i] = item.Attributes["st" + i.ToString()].Value + unitMn;
            }
            return arrayTimeA;
        }

        /// <summary>
        /// Get statics of a players in a match.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="field"></param>
        /// <param name="player"></param>
        /// <returns></returns>
        public static string[] GetStat(XmlNode item, string field, string player)
        {
            string[] arrayStat = new string[6];
            arrayStat[0] = item.Attributes[field + player].Value ?? "";

            for (int i = 1; i < arrayStat.Length; i++)
            {
                if (item.Attributes[field + player + i.ToString()] != null)
                    arrayStat[i] = item.Attributes[field + player + i.ToString()].Value;
            }
            return arrayStat;
        }

        /// <summary>
        /// Get the name of a court from its Code.
        /// </summary>
        /// <param name="courtId"></param>
        /// <param name="courtList"></param>
        /// <returns>court ID</returns>
        internal static string GetCourtName(string courtId, List<CourtModel> courtList)
        {
            string courtName = "CENTER";

            for (int c = 0; c < courtList.Count(); c++)
            {
                if (courtList.ElementAt(c).CourtId.Equals(courtId))
                {
                    return courtList.ElementAt(c).Description;
                }

            }
            return courtName;
        }

        /// <summary>
        /// Return the matchno of the matchoftheday
        /// </summary>
        /// <param name="DayNo"></param>
        /// <returns></returns>
        public static string GetMatchOfTheDay(string dayNo, List<ParameterModel> list)
        {
            string matchOfTheDay = "MS001";

            for (int i = 0; i < list.Count(); i++)
            {
                if (list.ElementAt(i).Code.Trim().Equals("MatchOfTheDay") && list.ElementAt(i).Param1.Equals(dayNo))
                {
                    matchOfTheDay = list.ElementAt(i).Param2.Trim();
                    break;
                }

            }
            return matchOfTheDay;
        }

        /// <summary>
        /// Extract Param1 from a parameter code
        /// </summary>
        /// <param name="v"></param>
        /// <param name="myListParameter"></param>
        /// <returns></returns>
        internal static string GetParam1(string v, List<ParameterModel> myListParameter)
        {
            for (int i = 0; i < myListParameter.Count; i++)
            {
                if (myListParameter.ElementAt(i).Code.Trim().Equals(v))
                {
                    return myListParameter.ElementAt(i).Param1.Trim();
                }

            }
            return "";
        }

        /// <summary>
        /// Extract Param2 from a parameter code
        /// </summary>
        /// <param name="v"></param>
        /// <param name="myListParameter"></param>
        /// <returns></returns>
        internal static string GetParam2(string v, List<ParameterModel> myListParameter)
        {
            for (int i = 0; i < myListParameter.Count; i++)
            {
                if (myListParameter.ElementAt(i).Code.Trim().Equals(v.Trim()))
                {
                    return myListParameter.ElementAt(i).Param2.Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// Return the player whose PlayerId is in myPlayersList
        /// </summary>
        /// <param name="playerId"></param>
        /// <param name="myPlayersList"></param>
        /// <returns></returns>
        internal static PlayerModel GetPlayer(string playerId, List<PlayerModel> myPlayersList)
        {
            for (int i = 0; i < myPlayersList.Count; i++)
            {
                if (myPlayersList.ElementAt(i).PlayerId.Trim().Equals(playerId))
                {
                    return myPlayersList.ElementAt(i);
                }
            }
            return null;
        }

        /// <summary>
        /// Calcul of the age of the player regarding its birthofdate and today's date
        /// </summary>
        /// <param name="birthdate"></param>
        /// <returns></returns>
        internal static int CalculateAge(DateTime birthdate)
        {

            int age = DateTime.Now.Year - birthdate.Year;

            if (DateTime.Now.Month < birthdate.Month
               || (DateTime.Now.Month == birthdate.Month
                   && DateTime.Now.Day < birthdate.Day))
            {
                age--;
            }

            return age;
        }

        /// <summary>
        /// Add years after the age
        /// </summary>
        /// <param name="age"></param>
        /// <returns></returns>
        internal static string AddYears(int age)
        {
            if (age == 0)
                return "";

            return age.ToString() + " " + AppResources.years;
        }


        /// <summary>
        /// Get the drawsize from event.txt
        /// </summary>
        /// <param name="list"></param>
        /// <param name="draw"></param>
        /// <returns></returns>
        public static int GetDrawSize(List<EventModel> list, string draw)
        {
            for (int i = 0; i < list.Count(); i++)
            {
                if (list.ElementAt(i).EventCode.Equals(draw))
                {
                    return list.ElementAt(i).DrawSize;

                }

            }
            return 0;
        }
        /// <summary>
        /// Get the player from his PLayerID
        /// </summary>
        /// <param name="PlayerId"> the concern player</param>
        /// <returns></returns>
        public static PlayerModel GetPlayer(string PlayerId)
        {

            PlayerModel playerModel = null;
            string jsonPlayers = Application.Current.Properties["PLAYERS_LIST"].ToString();
            List<PlayerModel> playersList = JsonConvert.DeserializeObject<List<PlayerModel>>(jsonPlayers);

            foreach (PlayerModel itemP in playersList)
            {
                if (itemP.PlayerId.Equals(PlayerId))
                {
                    playerModel = itemP;
                    break;
                }
            }

            return playerModel;
        }

        /// <summary>
        /// Return the description of the event from its code
        /// </summary>
        /// <param name="EventCode"></param>
        /// <returns></returns>
        public static string GetStrEvent(string EventCode)
        {
            string language;
            string strEvent = "";

            string jsonEvent = Application.Current.Properties["EVENT_LIST"].ToString();

            List<EventModel> eventList = JsonConvert.DeserializeObject<List<EventModel>>(jsonEvent);

            language = Application.Current.Properties["USER_LANGUAGE"] as string;

            try
            {
                for (int i = 0; i < eventList.Count(); i++)
                {
                    if (eventList.ElementAt(i).EventCode.Trim().Equals(EventCode))
                    {                      
                        switch (language.ToUpper())
                        {
                            case "EN":
                                return eventList.ElementAt(i).LangEn;
                            case "DE":
                                return eventList.ElementAt(i).LangDe;
                            case "IT":
                                return eventList.ElementAt(i).LangIt;
                            case "ES":
                                return eventList.ElementAt(i).LangEs;
                            case "CN":
                                 return eventList.ElementAt(i).LangCn;
                            default:
                                return eventList.ElementAt(i).LangFr;

                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return strEvent;
        }

        /// <summary>
        /// Return the day description from planning.txt corresponding to dayNo
        /// </summary>
        /// <param name="dayNo"></param>
        /// <param name="list"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string GetStrCalendar(string dayNo, List<OopDayModel> myList, string language)
        {
            string res = "";
            try
            {
                for (int i = 0; i < myList.Count(); i++)
                {
                    if (myList.ElementAt(i).DayNo.Trim().Equals(dayNo))
                    {
                        res = myList.ElementAt(i).DayText;

                        switch (language.ToUpper())
                        {
                            case "DE":
                                return myList.ElementAt(i).LangDe.Length > 0 ? myList.ElementAt(i).LangDe : res;
                            case "IT":
                                return myList.ElementAt(i).LangIt.Length > 0 ? myList.ElementAt(i).LangIt : res;
                            case "ES":
                                return myList.ElementAt(i).LangEs.Length > 0 ? myList.ElementAt(i).LangEs : res;
                            case "CN":
                                return myList.ElementAt(i).LangCn.Length > 0 ? myList.ElementAt(i).LangCn : res;
                            case "EN":
                                return myList.ElementAt(i).LangEn.Length > 0 ? myList.ElementAt(i).LangEn : res;
                            default:
                                return myList.ElementAt(i).LangFr.Length > 0 ? myList.ElementAt(i).LangFr : res;
                        };
                    }
                }

            }
            catch (Exception)
            {
            }

            return res;
        }

        /// <summary>
        /// Return the description of the round of a match
        /// </summary>
        /// <param name="MatchNo"></param>
        /// <param name="drawSize"></param>
        /// <returns></returns>
        public static string GetStrRound(int matchNo, int drawSize, string EventCode, List<RoundModel> myListRound, string language)
        {
            string res = "";

            int roundNo = GetRoundNo(matchNo, drawSize);

            try
            {
                for (int i = 0; i < myListRound.Count(); i++)
                {
                    if (myListRound.ElementAt(i).EventCode.Trim().Equals(EventCode) && myListRound.ElementAt(i).RoundNo.Trim().Equals(roundNo.ToString()))
                    {

                        switch (language.ToUpper())
                        {
                            case "EN":
                                return myListRound.ElementAt(i).LangEn;
                            case "DE":
                                return myListRound.ElementAt(i).LangDe;
                            case "IT":
                                return myListRound.ElementAt(i).LangIt;
                            case "ES":
                                return myListRound.ElementAt(i).LangEs;
                            case "CN":
                                return myListRound.ElementAt(i).LangCn;
                            default:
                                return myListRound.ElementAt(i).LangFr;

                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary>
        /// logarithm base 2 of n, rounded up
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static int LogLev2(int n)
        {
            if (n <= 1) return 0;
            if (n <= 2) return 1;
            if (n <= 4) return 2;
            if (n <= 8) return 3;
            if (n <= 16) return 4;
            if (n <= 32) return 5;
            if (n <= 64) return 6;
            if (n <= 128) return 7;
            if (n <= 256) return 8;
            if (n <= 512) return 9;
            return 10;
        }

        /// <summary>
        /// Log2 of n
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static int Log2(int n)
        {
            if (n < 2) return 0;
            if (n < 4) return 1;
            if (n < 8) return 2;
            if (n < 16) return 3;
            if (n < 32) return 4;
            if (n < 64) return 5;
            if (n < 128) return 6;
            if (n < 256) return 7;
            if (n < 512) return 8;
            return 9;
        }

        /// <summary>
        /// Round number of a match from its number and the draw size
        /// </summary>
        /// <param name="matchNo"></param>
        /// <param name="drawSize"></param>
        /// <returns></returns>
        public static int GetRoundNo(int matchNo, int drawSize)
        {
            int lgEvent = LogLev2(drawSize);
            int lgMatch = Log2(matchNo);

            return lgEvent - lgMatch;
        }

        /// <summary>
        /// Format the seed number returned by the pocketdraw
        /// </summary>
        /// <param name="seed"></param>
        /// <returns></returns>
        internal static string FormatSeed(string seed)
        {
            if (seed.Trim().Length.Equals(0))
                return "";
            if (seed.Trim().Equals("0"))
                return "";
            return "["+seed.Trim()+"]";
            
        }
    

        /// <summary>
        /// Return the unique matchNo of a match in an event
        /// Method used to get teh Path of the pdf score sheet of a match
        /// </summary>
        /// <param name="draw"></param>
        /// <param name="matchNo"></param>
        /// <returns></returns>
        internal static string MatchCode(string draw, int matchNo)
        {
            string matchCode = draw + matchNo.ToString();
            if (matchNo<100)
            {
                matchCode = draw + "0" + matchNo.ToString();
            }
            if (matchNo < 10)
            {
                matchCode = draw + "00" + matchNo.ToString();
            }
            
            return matchCode;
        }

        /// <summary>
        /// Transform a string to a Xml document
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        internal static XmlDocument GetResourceTextFile(string result)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                var xmlBytes = Encoding.UTF8.GetBytes(result);

                MemoryStream stream = new MemoryStream(xmlBytes);
                xmlDoc.Load(stream);
                stream.Flush();
                stream.Position = 0;

            }
            catch (Exception)
            {
                xmlDoc = null;

            }

            return xmlDoc;

        }

        /// <summary>
        /// Check if an url http exist ?
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        internal static bool httpFileExist(string url)
        {
            url = url.Replace("https", "http");
            try
            {
                //Creating the HttpWebRequest
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                //Setting the Request method HEAD, you can also use GET too.
                request.Method = "HEAD";
                //Getting the Web Response.
                request.GetResponse().Dispose();
                //Returns TURE if the Status code == 200
                return true;
            }
            catch
            {
                //Any exception will returns false.
                return false;
            }
        }

        /// <summary>
        /// Sets app language, update the static class 'AppResources'
        /// </summary>
        /// <param name="l">parameter given by the spinner entry</param>
        internal static string SetLanguage(string l, bool inverse)
        {
            CultureInfo ci = null;
            switch (l.ToUpper())
            {
                case "FR":
                    if (!inverse)
                    {
                        ci = new CultureInfo("fr-FR");
                        l = "Fr";
                        break;
                    }
                    ci = new CultureInfo("en-US");
                    l = "En";
                    break;
                case "EN":
                    if (!inverse)
                    {
                        ci = new CultureInfo("en-US");
                        l = "En";
                        break;
                    }
                    ci = new CultureInfo("fr-FR");
                    l = "Fr";
                    break;
               
            }
            Application.Current.Properties["USER_LANGUAGE"] = l;
            AppResources.Culture = ci;

            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            return l;
        }

        /// <summary>
        /// Return the Id of an Icon from its langage FR or EN
        /// </summary>
        /// <param name="l"></param>
        /// <param name="inverse"></param>
        /// <returns></returns>
        internal static string SetLIconLanguage(string l, bool inverse)
        {
            string iconLanguage = string.Empty;
            switch (l)
            {
                case "Fr":
                    if (!inverse)
                    {
                        iconLanguage = "fra";
                        break;
                    }
                    iconLanguage = "gbr";
                    break;
                case "En":
                    if (!inverse)
                    {
                        iconLanguage = "gbr";
                        break;
                    }
                    iconLanguage = "fra";
                    break;
            }
            return iconLanguage;
        }


        /// <summary>
        /// Create the file RENROLIN.ini file in the shared folder
        /// </summary>
        internal static void WriteIniFile()
        {
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Constant.KEY_INI_FILE);
            string content = "<Settings xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n";
            content += "<Language Description =\"Language\" Value =\"" + Application.Current.Properties["USER_LANGUAGE"].ToString() + "\" />";
            content += "</Settings>";

            try
            {
                File.WriteAllText(file, content);
            }
            catch (Exception ex)
            {

                RootPage.DisplayAlert(AppResources.error, ex.Message, "OK");
            }
           
        }


    }
}
