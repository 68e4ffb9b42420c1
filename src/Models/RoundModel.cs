/*
 * Plain data pairing an event code and round number with one label per language; MatchModel
 * deserializes lists of these from ROUND_LIST.
 */
namespace RENROLIN.Models
{
    public class RoundModel
    {

        public string EventCode { get; set; }
        public string RoundNo { get; set; }

        public string LangEn { get; set; }

        public string LangFr { set; get; }

        public string LangDe { get; set; }

        public string LangIt { get; set; }

        public string LangEs { set; get; }

        public string LangCn { set; get; }
    }
}
