/*
 * Plain data for a manually kept match: Mc, one score array per side and the current set.
 */
namespace RENROLIN.Models
{
    public class ManualMatchModel
    {
        public string Mc { get; set; }

        public string[] Score_A { get; set; }

        public string[] Score_B { get; set; }

        public string CurrentSet { get; set; }
    }
}
