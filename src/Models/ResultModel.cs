/*
 * Holds a result row as public fields rather than properties. Set scores are flattened into Set1_A
 * to Set5_B, and only IsDouble and timestmap are not strings.
 */
namespace RENROLIN.Models
{
    public class ResultModel
    {
        public string Team1;
        public string Team2;
        public string Sn1;
        public string Sn2;
        public string Fn1;
        public string Fn2;
        /// <summary>
        /// One string per set and side, for five sets.
        /// </summary>
        public string Set1_A;

        public string Set1_B;

        public string Set2_A;

        public string Set2_B;

        public string Set3_A;

        public string Set3_B;

        public string Set4_A;

        public string Set4_B;

        public string Set5_A;

        public string Set5_B;

        public string MatchState;

        public bool IsDouble;

        public string CurrentSet;
        public string Winner;

        public string IsByeA;

        public string IsByeB;
        public string CalDate;
        public string DayNo;
        public string EventCode;
        public string MatchNo;
        public string TopMatch;

        public long timestmap;

        public string Team1D;
        public string Team2D;
        public string PtA;
        public string PtB;
        public string Mc;

        public string PlayerIdA;
        public string PlayerIdB;
    }
}
