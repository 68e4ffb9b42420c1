// Stand-in for Xamarin.Forms' platform-specifics (not served by the registries here): the Android
// WebView zoom settings that PDFPage asks for; the text screen has no zoom, so they are kept only.
namespace Xamarin.Forms
{
    public interface IConfigPlatform { }
    public interface IElementConfiguration<TElement> where TElement : Element { }
    public interface IPlatformElementConfiguration<out TPlatform, out TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        TElement Element { get; }
    }

    class PlatformElementConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element) { Element = element; }
        public TElement Element { get; }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    using FormsWebView = Xamarin.Forms.WebView;

    public static class WebView
    {
        static readonly BindableProperty EnableZoomControlsProperty = BindableProperty.Create("EnableZoomControls", typeof(bool), typeof(WebView));
        static readonly BindableProperty DisplayZoomControlsProperty = BindableProperty.Create("DisplayZoomControls", typeof(bool), typeof(WebView));

        public static IPlatformElementConfiguration<Android, FormsWebView> EnableZoomControls(this IPlatformElementConfiguration<Android, FormsWebView> config, bool value)
        {
            // Here the value is only stored on the element; in Xamarin.Forms the Android WebView
            // renderer applies it to the native zoom settings.
            config.Element.SetValue(EnableZoomControlsProperty, value);
            return config;
        }

        public static IPlatformElementConfiguration<Android, FormsWebView> DisplayZoomControls(this IPlatformElementConfiguration<Android, FormsWebView> config, bool value)
        {
            config.Element.SetValue(DisplayZoomControlsProperty, value);
            return config;
        }
    }
}
