/*
 * Lists events that are stored as JSON in the application properties. When an event is tapped or
 * selected, it builds a PDF address from two stored parameters and the event code, then opens that
 * address. iOS gets a web page and Android gets a PDF page; if MyUtils.httpFileExist reports no
 * file, an error alert is shown instead. Init runs on every appearance, so both handlers use the
 * lists loaded most recently.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RENROLIN.Utils;
using RENROLIN.Models;


namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DrawPage : ContentPage
    {
        private static readonly string TAG = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
        private TopBar topBar;
        /// <summary>
        /// Remembers the highlighted cell so the next tap can clear its background.
        /// </summary>
        private ViewCell lastCell;

        private ColorTypeConverter converter;
        private Color selectedColor;

        private List<ParameterModel> myListParameter = new List<ParameterModel>();
        private List<EventModel> myListEvent = new List<EventModel>();

        public DrawPage()
        {
            InitializeComponent();

            topBar = new TopBar(AppResources.menu_draw, false);
            NavigationPage.SetTitleView(this, topBar);
            

            converter = new ColorTypeConverter();
            selectedColor = (Color)Application.Current.Resources["SecondaryColor"];
        }
       
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloading here rather than in the constructor picks up property changes made while
            // the page was hidden.
            Init();
        }

        void ViewCell_Tapped(object sender, EventArgs e)
        {
            // Null on the first tap, so there is nothing to clear.
            if (lastCell != null)
            {
                lastCell.View.BackgroundColor = Color.Transparent;
            }

            ViewCell viewCell = (ViewCell)sender;
            if (viewCell.View != null)
            {
                viewCell.View.BackgroundColor = selectedColor;
                // Set only when the cell has a View, so a cell without one clears the old
                // highlight without taking its place.
                lastCell = (ViewCell)sender;
            }

            // Reads the list's selection, not the tapped cell's context, so nothing opens while
            // the selection is null.
            EventModel eventModel = (EventModel)drawList.SelectedItem;
            if (eventModel != null)
            {
                // Plain concatenation with no separators added: ServerAdress "A", Doc "B/" and
                // code "E1" give "AB/E1.pdf".
                string url = MyUtils.GetParam1("ServerAdress", myListParameter) + MyUtils.GetParam1("Doc", myListParameter) + eventModel.EventCode + ".pdf";
                if (MyUtils.httpFileExist(url))
                {
                    // On any other platform an existing file opens nothing.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        MyUtils.WebPage(url, Constant.KEY_DRAW_PAGE, AppResources.menu_draw);
                    }

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        MyUtils.PdfPage(url, Constant.KEY_DRAW_PAGE, AppResources.menu_draw);
                    }
                }
                else
                {
                    // The alert is not awaited and shows only the missing file name.
                    DisplayAlert(AppResources.error, eventModel.EventCode + ".pdf", "ok");
                }
            }
        }
      

        public void Init()
        {
            // Both property keys must already hold JSON strings, because a missing key makes the
            // indexer throw.
            myListParameter = JsonConvert.DeserializeObject<List<ParameterModel>>(Application.Current.Properties["PARAMETER_LIST"].ToString());
            myListEvent = JsonConvert.DeserializeObject<List<EventModel>>(Application.Current.Properties["EVENT_LIST"].ToString());

            drawList.ItemsSource = myListEvent;
        }

        void SelectionChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // A cleared selection or a non-event item yields null, which skips the lookup.
            EventModel eventModel = e.SelectedItem as EventModel;
            if (eventModel != null)
            {
                string url = MyUtils.GetParam1("ServerAdress", myListParameter) + MyUtils.GetParam1("Doc", myListParameter) + eventModel.EventCode + ".pdf";
                if (MyUtils.httpFileExist(url))
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        MyUtils.WebPage(url, Constant.KEY_DRAW_PAGE, AppResources.menu_draw);
                    }

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        MyUtils.PdfPage(url, Constant.KEY_DRAW_PAGE, AppResources.menu_draw);
                    }
                }
                else
                {
                    DisplayAlert(AppResources.error, eventModel.EventCode + ".pdf", "ok");
                }
            }
        }

    }
}
