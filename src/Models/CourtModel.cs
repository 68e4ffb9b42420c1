/*
 * Plain data that pairs a court's id with its description.
 */
namespace RENROLIN.Models
{
    public class CourtModel
    {
        public string CourtId { get; set; }

        public string Description { get; set; }
    }
}
