/*
 * Holds one day's number, display text and calendar date plus one string per language column, all
 * as strings with no logic.
 */
namespace RENROLIN.Models
{
    public class OopDayModel
    {
        public string DayNo { get; set; }
        public string DayText 
        { 
            set; 
            get; 
        }
        public string CalDate { get; set; }
        public string LangEn { get; set; }
        public string LangFr { get; set; }
        public string LangDe { get; set; }
        public string LangIt { get; set; }
        public string LangEs { get; set; }
        public string LangCn { get; set; }
    }
}
