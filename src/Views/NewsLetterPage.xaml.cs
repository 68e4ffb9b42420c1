/*
 * Decides, each time the page appears, whether to show the newsletter PDF. Init reads a JSON
 * parameter list and a day number from Application.Current.Properties. On a day mismatch it alerts
 * and hides the progress indicator; otherwise it opens the PDF, as a web page on iOS or a PDF page
 * on Android.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using RENROLIN.Models;
using RENROLIN.Utils;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewsLetterPage : ContentPage
	{

		private TopBar topBar;
		private readonly static string TAG = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
		private static MainPage RootPage{ get { return Application.Current.MainPage as MainPage; }}
			
		public NewsLetterPage()
		{
			InitializeComponent ();
			topBar = new TopBar (AppResources.menu_newsLetter, false);
			NavigationPage.SetTitleView (this, topBar);
		}

		protected override void OnAppearing(){

			base.OnAppearing ();
			// Init runs on every appearance, so coming back to the page repeats the check and
			// reopens the PDF.
			Init ();
		}

		public void Init(){
		

			// Both properties must already be stored, because the indexer throws for a missing
			// key.
			List<ParameterModel> parameterList  = JsonConvert.DeserializeObject<List<ParameterModel>> (Application.Current.Properties ["PARAMETER_LIST"].ToString ());
			String dayNo = Application.Current.Properties ["DAYNOTMP"].ToString ();

			if (MyUtils.GetParam2 ("NewsLetterPDF", parameterList) != dayNo) {
			


										DisplayAlert(AppResources.newsLetterDay, string.Empty, "OK");
										progress.IsVisible = false;

			} else {
				

				// The two values are joined with no separator inserted between them.
				string pdfLink = MyUtils.GetParam1 ("ServerAdress", parameterList) + MyUtils.GetParam1 ("NewsLetterPDF", parameterList);

				try 
				{
					if(MyUtils.httpFileExist(pdfLink)){
												if (Device.RuntimePlatform == Device.iOS) {
																MyUtils.WebPage(pdfLink, Constant.KEY_NEWSLETTER_PAGE, AppResources.menu_newsLetter);
												}

												if (Device.RuntimePlatform == Device.Android) {
																pdfView.IsVisible = true;
																MyUtils.PdfPage(pdfLink, Constant.KEY_NEWSLETTER_PAGE, AppResources.menu_newsLetter);
							 					}
					}
				}
					catch 
				{
							// Any exception from the existence check or from opening the page ends
							// up here, and the alert shows the attempted link.
							DisplayAlert ("Error loading PDF", pdfLink, "OK");
				}
			}


		}

	}
}
