// Stand-in for Forms9Patch (not served by the registries here): its auto-fitting Label, which the
// text screen shows as a plain label.
namespace Forms9Patch
{
    public enum AutoFit { None, Width, Lines }

    public class Label : Xamarin.Forms.Label
    {
        public int Lines { get; set; }
        public AutoFit AutoFit { get; set; }
        public double MinFontSize { get; set; }
    }
}
