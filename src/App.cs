/*
 * Registers the app-wide colours and styles as resources, then picks the display language from a
 * saved settings file if there is one. It then opens on the start page wrapped in a
 * NavigationPage.
 */
using System;
using System.IO;
using System.Xml;
using RENROLIN.Utils;
using Xamarin.Forms;

namespace RENROLIN
{
    public class App : Application
    {
        public App()
        {
            // Kept in a local because the same colour feeds the PrimaryColor resource and both
            // primary background styles.
            Color primary = Color.FromHex("#0B3D6E");
            Resources["PrimaryColor"] = primary;
            Resources["SecondaryColor"] = Color.FromHex("#E2632B");
            Resources["BusyIndicatorColor"] = Color.FromHex("#1E6FB8");

            var labelStyleScore = new Style(typeof(Label));
            labelStyleScore.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            labelStyleScore.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });
            Resources["labelStyleScore"] = labelStyleScore;
            Resources["FrameStylePrimary"] = BackgroundStyle(typeof(Frame), primary);
            Resources["FrameStyleWhite"] = BackgroundStyle(typeof(Frame), Color.White);
            Resources["StackLayoutStylePrimary"] = BackgroundStyle(typeof(StackLayout), primary);
            Resources["StackLayoutStyleWhite"] = BackgroundStyle(typeof(StackLayout), Color.White);

            // French is used when no settings file exists. Otherwise the file must hold
            // /Settings/Language with a Value attribute, and a missing node or attribute makes
            // this constructor throw.
            string language = "Fr";
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Constant.KEY_INI_FILE);
            if (File.Exists(file))
            {
                XmlDocument settings = new XmlDocument();
                settings.Load(file);
                language = settings.SelectSingleNode("/Settings/Language").Attributes["Value"].Value;
            }
            MyUtils.SetLanguage(language, false);

            MainPage = new NavigationPage(new Views.StartPage());
        }

        /// <summary>
        /// Builds a Style for the given element type with one setter, its BackgroundColor.
        /// </summary>
        private static Style BackgroundStyle(Type type, Color color)
        {
            var style = new Style(type);
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = color });
            return style;
        }
    }
}
