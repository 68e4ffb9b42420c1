/*
 * Builds a match record from an XML element. When the element carries an xmlScore attribute,
 * scores, names and statistics come from an embedded MatchStats document; otherwise they come from
 * stored manual scores and the stored player list. Both paths then share a final step that
 * composes display names, handles byes, derives the start text and the draw round label, and sets
 * tick and ball flags. Stored lists are read as JSON strings from Application.Current.Properties,
 * so those entries must be filled before any match is built. MatchTable copies an already built
 * match into a subclass instance.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json;
using RENROLIN.Utils;
using Xamarin.Forms;

namespace RENROLIN.Models
{
    /// <summary>
    /// Most members are strings or string arrays, with A and B suffixes pairing the two sides. The
    /// p-suffixed members are read for display only when IsDouble is set, next to the matching
    /// unsuffixed side member.
    /// </summary>
    public class MatchModel
    {
        public String Winner { set; get; }
        public String PlayerIdA { set; get; }
        public String PlayerIdB { set; get; }
        public String PlayerIdAp { set; get; }
        public String PlayerIdBp { set; get; }
        public String SeedA { set; get; }
        public String SeedB { set; get; }
        public Boolean BallA { set; get; }
        public Boolean BallB { set; get; }
        public Boolean TickA { set; get; }
        public Boolean TickB { set; get; }
        public String Tim { set; get; }
        public String DayNo { set; get; }
        public String[] MatchTime { set; get; }
        public String MatchNo { set; get; }
        public String Mc { set; get; }
        public String CourtId { set; get; }
        public String MatchState { set; get; }
        public Boolean IsDouble { set; get; }

        public String[] Cnt_A { set; get; }
        public String[] Cnt_B { set; get; }
        public String[] N_A { set; get; }
        public String[] N_B { set; get; }
        public String DisplayName_A { set; get; }
        public String DisplayName_B { set; get; }
        public String[] Name_A { set; get; }
        public String[] Name_B { set; get; }
        public String[] Name_Ap { set; get; }
        public String[] Name_Bp { set; get; }
        public String[] Score_A { set; get; }
        public String[] Score_B { set; get; }
        public String[] SetTime { set; get; }

        public String[] Ace_A { set; get; }
        public String[] Ace_B { set; get; }
        public String[] Df_A { set; get; }
        public String[] Df_B { set; get; }
        public String[] Fs100_A { set; get; }
        public String[] Fs100_B { set; get; }
        public String[] Ss100_A { set; get; }
        public String[] Ss100_B { set; get; }
        public String[] Bw100_A { set; get; }
        public String[] Bw100_B { set; get; }
        public String[] Tp_A { set; get; }
        public String[] Tp_B { set; get; }

        public String StartTime { set; get; }
        public int OrderNumber { set; get; }
        public int MatchSequence { set; get; }
        public String EventCode { set; get; }
        public String DrawRound { set; get; }

        /// <summary>
        /// Reflection resolves this to the declaring type's name, MatchModel, even when the object
        /// is a MatchTable.
        /// </summary>
        private static readonly string TAG = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Player cache for the path without stats. Field initializers run before the constructor
        /// body, so a new object starts with an empty list, and the check further down loads
        /// PLAYERS_LIST into it.
        /// </summary>
        internal List<PlayerModel> myPlayersList = new List<PlayerModel>();

        public MatchModel() { }

        /// <summary>
        /// The Event child and the EventCode attribute must exist, because those reads sit outside
        /// any try and a missing one throws to the caller. A failure inside the later blocks is
        /// swallowed, leaving every property not yet assigned at its default.
        /// </summary>
        public MatchModel(XmlNode item)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode matchStats = null;

            // xmlScore holds a whole XML document as text. It is parsed on its own, and its
            // MatchStats root drives the stats branch; without the attribute, matchStats stays
            // null and the manual branch runs instead.
            if (item.Attributes["xmlScore"] != null)
            {
                doc.LoadXml(item.Attributes["xmlScore"].Value);
                matchStats = doc.SelectSingleNode("MatchStats");
            }
            XmlNode itemEvent = item.SelectSingleNode("Event");
            PlayerIdA = MyUtils.CheckNull(item.Attributes["PlayerIdA"]);
            PlayerIdB = MyUtils.CheckNull(item.Attributes["PlayerIdB"]);
            PlayerIdAp = MyUtils.CheckNull(item.Attributes["PlayerIdAp"]);
            PlayerIdBp = MyUtils.CheckNull(item.Attributes["PlayerIdBp"]);
            EventCode = item.Attributes["EventCode"].Value;

            // A missing or non-numeric OrderNumber yields 0 through TryParse.
            int.TryParse(MyUtils.CheckNull(itemEvent.Attributes["OrderNumber"]), out var orderNumber);
            OrderNumber = orderNumber;
            // Only the exact text "1" marks a doubles match.
            IsDouble = MyUtils.CheckNull(itemEvent.Attributes["IsDouble"]).Equals("1") ? true : false;
            DayNo = MyUtils.CheckNull(item.Attributes["DayNo"]);

            Winner = MyUtils.CheckNull(item.Attributes["Winner"]);

            if (matchStats != null)
            {
                // Any required attribute missing here throws into the empty catch, so every
                // property after the failing line keeps its default.
                try
                {
                    Score_A = MyUtils.GetScore("A", matchStats);
                    Score_B = MyUtils.GetScore("B", matchStats);

                    // Index 0 holds the side's first player and index 1 the partner; the name and
                    // country pairs below use the same layout.
                    N_A = new String[2] { matchStats.Attributes["nA"].Value, matchStats.Attributes["nAp"].Value };
                    Name_A = new String[2] { matchStats.Attributes["firstNameA"].Value, matchStats.Attributes["surNameA"].Value };
                    Name_Ap = new String[2] { matchStats.Attributes["firstNameAp"].Value, matchStats.Attributes["surNameAp"].Value };

                    N_B = new String[2] { matchStats.Attributes["nB"].Value, matchStats.Attributes["nBp"].Value };
                    Name_B = new String[2] { matchStats.Attributes["firstNameB"].Value, matchStats.Attributes["surNameB"].Value };
                    Name_Bp = new String[2] { matchStats.Attributes["firstNameBp"].Value, matchStats.Attributes["surNameBp"].Value };

                    Cnt_A = new String[2] { matchStats.Attributes["cA"].Value, matchStats.Attributes["cAp"].Value };
                    Cnt_B = new String[2] { matchStats.Attributes["cB"].Value, matchStats.Attributes["cBp"].Value };
                    string unitMn = " mn";
                    // Slot 0 is the raw mt text and slots 1 to 5 are set times. For example,
                    // st2="45" puts "45 mn" in slot 2, and an absent st4 leaves slot 4 empty.
                    MatchTime = new string[6] {
                        matchStats.Attributes["mt"].Value,
                        matchStats.Attributes["st1"] == null ? "" : matchStats.Attributes["st1"].Value + unitMn,
                        matchStats.Attributes["st2"] == null ? "" : matchStats.Attributes["st2"].Value + unitMn,
                        matchStats.Attributes["st3"] == null ? "" : matchStats.Attributes["st3"].Value + unitMn,
                        matchStats.Attributes["st4"] == null ? "" : matchStats.Attributes["st4"].Value + unitMn,
                        matchStats.Attributes["st5"] == null ? "" : matchStats.Attributes["st5"].Value + unitMn
                    };

                    SeedA = MyUtils.FormatSeed(matchStats.Attributes["seedA"].Value);
                    SeedB = MyUtils.FormatSeed(matchStats.Attributes["seedB"].Value);

                    Mc = matchStats.Attributes["id"].Value;
                    CourtId = MyUtils.CheckNull(matchStats.Attributes["crt"]);

                    MatchState = MyUtils.CheckNull(matchStats.Attributes["ms"]);

                    Tim = matchStats.Attributes["tim"].Value;

                    SetTime = MyUtils.GetSetTime(matchStats);
                    // An empty mseq maps to 0. Otherwise int.Parse runs, and non-numeric text
                    // throws into the catch, which skips all the statistics that follow.
                    if (matchStats.Attributes["mseq"].Value.Equals(string.Empty))
                    {
                        MatchSequence = 0;
                    }
                    else
                    {
                        MatchSequence = int.Parse(matchStats.Attributes["mseq"].Value);
                    }

                    Ace_A = MyUtils.GetStat(matchStats, "ace", "A");
                    Ace_B = MyUtils.GetStat(matchStats, "ace", "B");

                    Df_A = MyUtils.GetStat(matchStats, "df", "A");
                    Df_B = MyUtils.GetStat(matchStats, "df", "B");

                    Fs100_A = MyUtils.GetStat(matchStats, "fs100", "A");
                    Fs100_B = MyUtils.GetStat(matchStats, "fs100", "B");

                    Ss100_A = MyUtils.GetStat(matchStats, "ss100", "A");
                    Ss100_B = MyUtils.GetStat(matchStats, "ss100", "B");

                    Tp_A = MyUtils.GetStat(matchStats, "tp", "A");
                    Tp_B = MyUtils.GetStat(matchStats, "tp", "B");

                    Bw100_A = MyUtils.GetStat(matchStats, "bw100", "A");
                    Bw100_B = MyUtils.GetStat(matchStats, "bw100", "B");
                }
                catch (Exception) { }
            }
            else
            {
                try
                {
                    // Without stats, the match code is built from the event code and the numeric
                    // MatchNo.
                    Mc = MyUtils.MatchCode(item.Attributes["EventCode"].Value, int.Parse(item.Attributes["MatchNo"].Value));
                    MatchState = MyUtils.CheckNull(item.Attributes["MatchState"]);
                    // Scores are taken only when MatchState is non-empty. They come from the
                    // stored manual match whose Mc equals the code just computed.
                    if (MatchState.Length > 0)
                    {
                        var manual = JsonConvert.DeserializeObject<List<ManualMatchModel>>(Application.Current.Properties["MANUALMATCH_LIST"].ToString());
                        var manualResult = manual.Find(x => x.Mc == Mc);
                        // A non-numeric CurrentSet parses as 0, so only the blank slot 0 gets
                        // filled.
                        int.TryParse(manualResult.CurrentSet, out var currentSet);
                        string team = "A";
                        // Runs two passes, side A then side B. Reflection reads Score_A or Score_B
                        // from the manual record, and slots 1 to currentSet copy that side's
                        // entries shifted by one. For example, CurrentSet "2" gives {"", s[0],
                        // s[1], null, null, null}.
                        for (int j = 0; j < 2; j++)
                        {
                            var score = new string[6];
                            score[0] = "";
                            var teamScore = (string[])manualResult.GetType().GetProperty("Score_" + team).GetValue(manualResult, null);
                            for (int i = 1; i < currentSet + 1; i++)
                            {
                                score[i] = teamScore[i - 1];
                            }
                            if (j == 0)
                            {
                                Score_A = score;
                            }
                            if (j == 1)
                            {
                                Score_B = score;
                            }
                            // Switches the reflected property name for the second pass.
                            team = "B";
                        }
                    }
                    // The manual path reads court and sequence from crt2 and mseq2, not from the
                    // stats attribute names.
                    CourtId = MyUtils.CheckNull(item.Attributes["crt2"]);

                    if (MyUtils.CheckNull(item.Attributes["mseq2"]).Equals(string.Empty))
                    {
                        MatchSequence = 0;
                    }
                    else
                    {
                        MatchSequence = int.Parse(item.Attributes["mseq2"].Value);
                    }

                    if (myPlayersList.Count == 0)
                    {
                        myPlayersList = JsonConvert.DeserializeObject<List<PlayerModel>>(Application.Current.Properties["PLAYERS_LIST"].ToString());
                    }

                    PlayerModel player = MyUtils.GetPlayer(PlayerIdA, myPlayersList);
                    PlayerModel player2 = MyUtils.GetPlayer(PlayerIdB, myPlayersList);

                    // The names start as empty two-slot arrays. If either main player is not
                    // found, the display names are built from null entries and come out as blanks.
                    Name_A = new String[2];
                    Name_Ap = new String[2];
                    Name_B = new String[2];
                    Name_Bp = new String[2];
                    // Side names are filled only when both main players are found, and partners
                    // are looked up only for doubles.
                    if (player != null && player2 != null)
                    {
                        Name_A = new String[2] { player.Firstname, player.Surname };
                        Name_B = new String[2] { player2.Firstname, player2.Surname };

                        if (IsDouble)
                        {
                            player = MyUtils.GetPlayer(PlayerIdAp, myPlayersList);
                            Name_Ap = new String[2] { player.Firstname, player.Surname };

                            player2 = MyUtils.GetPlayer(PlayerIdBp, myPlayersList);
                            Name_Bp = new String[2] { player2.Firstname, player2.Surname };
                        }
                    }
                }
                catch (Exception) { }
            }

            try
            {
                // Singles show first name and surname with a trailing space. Doubles show only
                // surnames, as "SurA / SurAp ".
                String aName = Name_A[0] + " " + Name_A[1] + " ";
                String bName = Name_B[0] + " " + Name_B[1] + " ";

                if (IsDouble)
                {
                    aName = Name_A[1] + " / " + Name_Ap[1] + " ";
                    bName = Name_B[1] + " / " + Name_Bp[1] + " ";
                }

                DisplayName_A = aName;
                DisplayName_B = bName;

                // The bye key is compared after trimming. A bye side gets the localized bye text
                // and the other side is ticked; side B is checked for a bye only when side A is
                // not one.
                if (PlayerIdA.Trim().Equals(Constant.KEY_BYE))
                {
                    DisplayName_A = AppResources.bye;
                    DisplayName_B = MyUtils.GetPlayer(PlayerIdB).DisplayName;
                    if (IsDouble)
                    {
                        DisplayName_B = MyUtils.GetPlayer(PlayerIdB).Surname + " / " + MyUtils.GetPlayer(PlayerIdBp).Surname;
                    }
                    TickB = true;
                }
                else if (PlayerIdB.Trim().Equals(Constant.KEY_BYE))
                {
                    DisplayName_B = AppResources.bye;
                    if (IsDouble)
                    {
                        DisplayName_A = MyUtils.GetPlayer(PlayerIdA).Surname + " / " + MyUtils.GetPlayer(PlayerIdAp).Surname;
                    }
                    TickA = true;
                }

                // StartTime becomes a display text computed from the match state and the raw
                // StartTime attribute.
                StartTime = MyUtils.GetMatchState(MatchState, MyUtils.CheckNull(item.Attributes["StartTime"]));

                // The event's draw size from EVENT_LIST, together with ROUND_LIST and the user
                // language, turns MatchNo into a round label. DrawRound reads "<event text> -
                // <round text>".
                int drawSize = MyUtils.GetDrawSize(JsonConvert.DeserializeObject<List<EventModel>>(Application.Current.Properties["EVENT_LIST"].ToString()), EventCode);

                var roundListModel = JsonConvert.DeserializeObject<List<RoundModel>>(Application.Current.Properties["ROUND_LIST"].ToString());
                String lang = Application.Current.Properties["USER_LANGUAGE"] as String;
                DrawRound = MyUtils.GetStrEvent(EventCode) + " - " + MyUtils.GetStrRound(int.Parse(item.Attributes["MatchNo"].Value), drawSize, EventCode, roundListModel, lang).Trim();

                // State "F" clears the ball flags and resets the ticks, overriding any bye tick.
                // Winner codes 2, 4 and 6 tick side A, codes 3, 5 and 7 tick side B, and any other
                // value leaves both cleared.
                if (MatchState.Equals("F"))
                {
                    TickA = TickB = false;
                    BallA = false;
                    BallB = false;
                    switch (Winner)
                    {
                        case "2":
                            TickA = true;
                            break;
                        case "3":
                            TickB = true;
                            break;
                        case "4":
                            TickA = true;
                            break;
                        case "5":
                            TickB = true;
                            break;
                        case "6":
                            TickA = true;
                            break;
                        case "7":
                            TickB = true;
                            break;
                    }
                    // Slot 0 of both score arrays is blanked in this state.
                    Score_A[0] = Score_B[0] = string.Empty;
                }
                else
                {
                    // For any other state, the ball flags come from ballA and ballB in MatchStats
                    // and are true only for "1".
                    BallA = MyUtils.CheckNull(matchStats.Attributes["ballA"]).Equals("1") ? true : false;
                    BallB = MyUtils.CheckNull(matchStats.Attributes["ballB"]).Equals("1") ? true : false;
                }
            }
            catch (Exception) { }

        }


    }

    /// <summary>
    /// The implicit base call runs the parameterless MatchModel constructor, so building a
    /// MatchTable reads no XML and no stored lists.
    /// </summary>
    public class MatchTable : MatchModel
    {
        /// <summary>
        /// Arrays are assigned by reference, so the copy shares its score, name and statistic
        /// arrays with the source; myPlayersList is not copied.
        /// </summary>
        public MatchTable(MatchModel matchModel)
        {
            Score_A = matchModel.Score_A;
            Score_B = matchModel.Score_B;
            MatchState = matchModel.MatchState;
            MatchNo = matchModel.MatchNo;
            CourtId = matchModel.CourtId;
            IsDouble = matchModel.IsDouble;
            Winner = matchModel.Winner;
            BallA = matchModel.BallA;
            BallB = matchModel.BallB;
            TickA = matchModel.TickA;
            TickB = matchModel.TickB;
            Tim = matchModel.Tim;
            EventCode = matchModel.EventCode;
            SetTime = matchModel.SetTime;
            MatchTime = matchModel.MatchTime;
            StartTime = matchModel.StartTime;
            OrderNumber = matchModel.OrderNumber;
            Mc = matchModel.Mc;
            MatchSequence = matchModel.MatchSequence;
            DrawRound = matchModel.DrawRound;
            PlayerIdA = matchModel.PlayerIdA;
            PlayerIdB = matchModel.PlayerIdB;
            PlayerIdAp = matchModel.PlayerIdAp;
            PlayerIdBp = matchModel.PlayerIdBp;
            Cnt_A = matchModel.Cnt_A;
            Cnt_B = matchModel.Cnt_B;
            SeedA = matchModel.SeedA;
            SeedB = matchModel.SeedB;
            N_A = matchModel.N_A;
            Name_A = matchModel.Name_A;
            Name_Ap = matchModel.Name_Ap;
            N_B = matchModel.N_B;
            Name_B = matchModel.Name_B;
            Name_Bp = matchModel.Name_Bp;
            DisplayName_A = matchModel.DisplayName_A;
            DisplayName_B = matchModel.DisplayName_B;
            Ace_A = matchModel.Ace_A;
            Ace_B = matchModel.Ace_B;
            Df_A = matchModel.Df_A;
            Df_B = matchModel.Df_B;
            Fs100_A = matchModel.Fs100_A;
            Fs100_B = matchModel.Fs100_B;
            Ss100_A = matchModel.Ss100_A;
            Ss100_B = matchModel.Ss100_B;
            Bw100_A = matchModel.Bw100_A;
            Bw100_B = matchModel.Bw100_B;
            Tp_A = matchModel.Tp_A;
            Tp_B = matchModel.Tp_B;
            DayNo = matchModel.DayNo;
        }
    }
}
