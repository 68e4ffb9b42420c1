/*
 * Shows two sides' match statistics on a Xamarin.Forms page, either for one stored view or for one
 * set. A caller passes a match and a key for the page it came from to FillStat. FillStat stores
 * both, fills player photos and shows index 0. Tapping a set label redraws the same fields for
 * that index. The back button uses the stored key to return to the matching menu page.
 */
using System;
using RENROLIN.Models;
using RENROLIN.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatPage : ContentPage
    {
        TopBar topBar;
        static MainPage RootPage { get => Application.Current.MainPage as MainPage; }
        MatchModel _matchModel = null;

        /// <summary>
        /// Stays empty until FillStat runs, so the back handler matches no key and does nothing.
        /// </summary>
        string _from = string.Empty;

        public StatPage()
        {
            topBar = new TopBar(AppResources.menu_statistic, true);
            NavigationPage.SetTitleView(this, topBar);
            // Removing the handler before adding it keeps exactly one subscription on this button.
            topBar.ic_back.Clicked -= topBarClickedAsync;
            topBar.ic_back.Clicked += topBarClickedAsync;

            InitializeComponent();
        }
        void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            BusyIndicator.IsRunning = BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetBusyIndicator(false);
        }
        public void FillStat(MatchModel matchModel, string from)
        {
            _from = from;
            _matchModel = matchModel;
            MyUtils.BlankPlayers(Constant.KEY_STAT_PAGE);
            MyUtils.FillPlayers(matchModel, Constant.KEY_STAT_PAGE, "Photo");
            // The indicator is switched on here and switched off again only in OnAppearing or when
            // DisplayStat throws.
            SetBusyIndicator(true);
            // Index 0 is shown first; the tap handler maps txt_S to 0 and txt_S1 to txt_S3 to 1 to
            // 3.
            DisplayStat(0);
        }
        async void topBarClickedAsync(object sender, EventArgs e)
        {
            int id = 0;
            // Each branch awaits navigation to the menu item whose Id matches the key, then uses
            // that Id as the index into menuItems to reselect it.
            if (_from.Equals(Constant.KEY_OOP_PAGE))
            {
                id = (int)MyUtils._menuPage.oop.Id;
                await RootPage.NavigateFromMenu(id);
                MyUtils._menuPage.ListViewMenu.SelectedItem = MyUtils._menuPage.menuItems[id];
            }
            if (_from.Equals(Constant.KEY_RESULT_PAGE))
            {
                id = (int)MyUtils._menuPage.result.Id;
                await RootPage.NavigateFromMenu(id);
                MyUtils._menuPage.ListViewMenu.SelectedItem = MyUtils._menuPage.menuItems[id];

            }
            // Unlike the two branches above, this one leaves the menu selection unchanged.
            if (_from.Equals(Constant.KEY_PLAYER_PAGE))
            {
                id = (int)MyUtils._menuPage.playerWay.Id;
                await RootPage.NavigateFromMenu(id);

            }
        }
        void DisplayStat(int set)
        {
            try
            {
                // Names always come from element 1, whatever set is shown.
                txt_stat_name_1.Text = _matchModel.Name_A[1];
                txt_stat_name_2.Text = _matchModel.Name_B[1];
                // Ace values only check whether the array is null, so a null element sets the text
                // to null. The other stats use ?[set], so Df_A = [null, "2"] with set 0 shows "-".
                txt_ace1.Text = _matchModel.Ace_A == null ? "-" : _matchModel.Ace_A[set];
                txt_ace2.Text = _matchModel.Ace_B == null ? "-" : _matchModel.Ace_B[set];
                txt_df1.Text = _matchModel.Df_A?[set] == null ? "-" : _matchModel.Df_A[set];
                txt_df2.Text = _matchModel.Df_B?[set] == null ? "-" : _matchModel.Df_B[set];
                txt_fs1001.Text = _matchModel.Fs100_A?[set] == null ? "-" : _matchModel.Fs100_A[set];
                txt_fs1002.Text = _matchModel.Fs100_B?[set] == null ? "-" : _matchModel.Fs100_B[set];
                txt_ss1001.Text = _matchModel.Ss100_A?[set] == null ? "-" : _matchModel.Ss100_A[set];
                txt_ss1002.Text = _matchModel.Ss100_B?[set] == null ? "-" : _matchModel.Ss100_B[set];
                txt_tp1.Text = _matchModel.Tp_A?[set] == null ? "-" : _matchModel.Tp_A[set];
                txt_tp2.Text = _matchModel.Tp_B?[set] == null ? "-" : _matchModel.Tp_B[set];
                txt_bw1001.Text = _matchModel.Bw100_A?[set] == null ? "-" : _matchModel.Bw100_A[set];
                txt_bw1002.Text = _matchModel.Bw100_B?[set] == null ? "-" : _matchModel.Bw100_B[set];
                // Both branches read MatchTime[set], so set 0 also reads element 0; a null array
                // gives null text.
                txt_MT.Text = set == 0 ? _matchModel.MatchTime?[0] : _matchModel.MatchTime?[set];
            }
            catch (Exception)
            {

                // An exception, such as an index past an array's end, stops the remaining
                // assignments. Labels already set keep their new text, later ones keep their old
                // text.
                SetBusyIndicator(false);
            }

        }
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The cast requires every sender to be a Label; the Id comparison picks which set
            // label was tapped.
            Label label = (Label)sender;
            if (txt_S.Id == label.Id)
            {
                DisplayStat(0);
            }
            else if (txt_S1.Id == label.Id)
            {
                DisplayStat(1);
            }
            else if (txt_S2.Id == label.Id)
            {
                DisplayStat(2);
            }
            else if (txt_S3.Id == label.Id)
            {
                DisplayStat(3);
            }
        }
    }
}
