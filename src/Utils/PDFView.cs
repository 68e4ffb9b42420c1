/*
 * A WebView subclass that adds two bindable properties, Uri (a string, null by default) and IsPDF
 * (false by default), both read and written through GetValue and SetValue; the class loads and
 * shows nothing itself.
 */
using Xamarin.Forms;

namespace RENROLIN.Utils
{
    /// <summary>
    /// WebView that the platform's renderer shows as the PDF document of Uri
    /// </summary>
    public class PDFView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(PDFView), default(string));
        public static readonly BindableProperty IsPDFProperty = BindableProperty.Create(nameof(IsPDF), typeof(bool), typeof(PDFView), false);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public bool IsPDF
        {
            get { return (bool)GetValue(IsPDFProperty); }
            set { SetValue(IsPDFProperty, value); }
        }
    }
}
