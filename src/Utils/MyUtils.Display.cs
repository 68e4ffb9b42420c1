/*
 * Shows an image from a string source and opens a PDF through a platform-resolved IPdf service,
 * handling failures without throwing to callers.
 */
using RENROLIN.Interfaces;
using Xamarin.Forms;

namespace RENROLIN.Utils
{
    internal partial class MyUtils
    {
        internal static void DisplayImage(Image img, string source)
        {
            try
            {
                img.Source = source;

            }
            catch (System.Exception)
            {
            }
        }

        internal static void DisplayPDF(string pdfUrl)
        {
            try
            {
                IPdf pdfOpener = DependencyService.Get<IPdf>();

                // No registered platform implementation means there is no viewer, so alert and
                // stop.
                if (pdfOpener == null)
                {
                    RootPage.DisplayAlert("Error loading PDF", "Try again", "OK");
                    return;
                }

                // Result blocks until OpenFile completes; any exception it throws arrives wrapped
                // and reaches the catch below.
                _ = System.Threading.Tasks.Task.Run(() =>
                  pdfOpener.OpenFile(pdfUrl)).Result;
            }
            catch
            {
                RootPage.DisplayAlert("Error loading PDF", pdfUrl, "OK");
            }
        }
    }
}
