/*
 * A compiled-XAML title bar showing the given title, with its back button visible only when back
 * is true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopBar : ContentView
    {
        public TopBar(string title, bool back)
        {
            InitializeComponent();
            txt_title.Text = title;
            ic_back.IsVisible = back;
        }
    }
}
