/*
 * Code-behind for a compiled-XAML content view; it only loads the XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OneMatch : ContentView
    {
        public OneMatch()
        {
            InitializeComponent();
        }
    }
}
