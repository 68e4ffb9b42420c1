/*
 * Plain data for one match entry: teams, point and per-set scores, state, sequence, court, server,
 * player ids, country pairs and seeds. Unlike MatchModel, MatchSequence and scores are kept as
 * strings here.
 */
namespace RENROLIN.Models
{
    public class OopModel
    {
        
        public string DayNo { get; set; }
        public string Team1 { get; set; }

        public string Team2 { get; set; }

        public string Pt_A { get; set; }

        public string Pt_B { get; set; }

        /// <summary>
        /// Five sets, each stored as a separate A and B string.
        /// </summary>
        public string Set1_A { get; set; }

        public string Set1_B { get; set; }

        public string Set2_A { get; set; }

        public string Set2_B { get; set; }

        public string Set3_A { get; set; }

        public string Set3_B { get; set; }

        public string Set4_A { get; set; }

        public string Set4_B { get; set; }

        public string Set5_A { get; set; }

        public string Set5_B { get; set; }

        public string MatchState { get; set; }

        public string MatchSequence { get; set; }

        public string CourtId { get; set; }

        public bool IsDouble { get; set; }

        public string CurrentSet { get; set; }

        public string Winner { get; set; }

        public string Server { get; set; }

        public string CalDate { get; set; }

        /// <summary>
        /// The only long field; IsDouble is the only bool, and every other member is a string or
        /// string array.
        /// </summary>
        public long timestmap { get; set; }

        public string Team1D { get; set; }
        public string Team2D { get; set; }
        public string Mc { get; set; }
        public string StartTime { get; set; }
        public string PlayerIdA { set; get; }
        public string PlayerIdB { set; get; }
        public string[] Cnt_A { set; get; }
        public string[] Cnt_B { set; get; }
        public string SeedA { set; get; }
        public string SeedB { set; get; }
    }
}
