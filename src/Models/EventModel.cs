/*
 * Plain data for one event: codes, description, draw size, double and gender flags (text, unlike
 * the integer DrawSize) and one label per language.
 */
namespace RENROLIN.Models
{
    public class EventModel
    {
        public string EventCode { get; set; }
        public string EventId { get; set; }
        public string Description { get; set; }
        public int DrawSize { get; set; }
        public string IsDouble { get; set; }
        public string Gender { get; set; }
        public string LangEn { get; set; }
        public string LangFr { get; set; }
        public string LangDe { get; set; }
        public string LangIt { get; set; }
        public string LangEs { get; set; }
        public string LangCn { get; set; }
    }
}
