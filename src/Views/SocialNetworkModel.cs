/*
 * Plain data holder for one social network entry: its order, description, logo, name, URL and an
 * in-use flag.
 */
namespace RENROLIN.Views
{
    class SocialNetworkModel
    {
        public int SocialNetworkOrder { get; set; }
        public string Description { get; set; }
        public string Logo { get; set; }
        public string SocialNetwork { get; set; }
        public bool InUse { get; set; }
        public string Url { get; set; }
    }
}
