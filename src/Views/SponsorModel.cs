namespace RENROLIN.Views
{
    /// <summary>
    /// Plain data holder with no validation; strings stay null until assigned.
    /// </summary>
    class SponsorModel
    {
        /// <summary>
        /// Nothing here keeps order values unique.
        /// </summary>
        public int SponsorOrder { get; set; }  // So Horizontal list Scroll can be disaplyed in correct order

        public string Description { get; set; }  // Ad message

        public string Logo { get; set; }    // logo image

        public string Sponsor { get; set; }  // This is sponsor full name
    
        public bool InUse { get; set; }     // Is the sposor acrive 

        public string Url { get; set; }     // Link to Sponsor Web Site
    }
}
