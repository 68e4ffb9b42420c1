/*
 * Builds the statistics page entirely in code as a five-row grid: a header image, the two player
 * images with a busy indicator in the same row, a single-match view, a statistics table and a
 * match list. Label look comes from the "TopStat" and "LineStat" styles that InitializeComponent
 * registers in the page resources, and the helpers apply them by key. The three helpers create
 * styled labels and lay each statistic out as left value, name and right value, and the table rows
 * are built through them.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Forms9Patch;

using Label = Xamarin.Forms.Label;
using Image = Xamarin.Forms.Image;
using Grid = Xamarin.Forms.Grid;
using StackLayout = Xamarin.Forms.StackLayout;

namespace RENROLIN.Views
{
    public partial class StatPage : ContentPage
    {
        /// <summary>
        /// Shares root row 1 with the players grid but is added first, so the player images are
        /// drawn on top of it.
        /// </summary>
        private ActivityIndicator BusyIndicator;
        public Image img_player_1;
        public Image img_player_2;
        public OneMatch cv_oneMatch;
        private Label txt_S;
        private Label txt_S1;
        private Label txt_S2;
        private Label txt_S3;
        private Label txt_MT;
        private Label txt_stat_name_1;
        private Label txt_stat_name_2;
        private Label txt_ace1;
        private Label txt_ace2;
        private Label txt_df1;
        private Label txt_df2;
        private Label txt_fs1001;
        private Label txt_fs1002;
        private Label txt_ss1001;
        private Label txt_ss1002;
        private Label txt_tp1;
        private Label txt_tp2;
        private Label txt_bw1001;
        private Label txt_bw1002;
        public MatchNoSort cv_match;

        private void InitializeComponent()
        {
            var topStat = new Style(typeof(Label));
            topStat.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            topStat.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });
            topStat.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("PrimaryColor") });
            topStat.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });

            var lineStat = new Style(typeof(Label));
            lineStat.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            lineStat.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            lineStat.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray });
            lineStat.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });

            Resources = new ResourceDictionary();
            Resources.Add("TopStat", topStat);
            Resources.Add("LineStat", lineStat);

            var root = new Grid();
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(180) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var header = new Grid { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(header, 0);
            header.Children.Add(new Image { Source = "ic_header.png" });
            root.Children.Add(header);

            BusyIndicator = new ActivityIndicator
            {
                StyleId = "BusyIndicator",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = (Color)Xamarin.Forms.Application.Current.Resources["BusyIndicatorColor"]
            };
            Grid.SetRow(BusyIndicator, 1);
            root.Children.Add(BusyIndicator);

            var players = new Grid { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(players, 1);

            img_player_1 = new Image { StyleId = "img_player_1", HeightRequest = 90, WidthRequest = 200 };
            var player1 = new StackLayout();
            Grid.SetColumn(player1, 0);
            player1.Children.Add(img_player_1);
            players.Children.Add(player1);

            var versus = new StackLayout();
            Grid.SetColumn(versus, 1);
            versus.Children.Add(new Image
            {
                Source = "ic_vs",
                HeightRequest = 90,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });
            players.Children.Add(versus);

            img_player_2 = new Image { StyleId = "img_player_2", HeightRequest = 90, WidthRequest = 200 };
            var player2 = new StackLayout();
            Grid.SetColumn(player2, 2);
            player2.Children.Add(img_player_2);
            players.Children.Add(player2);

            root.Children.Add(players);

            var oneMatch = new Grid { VerticalOptions = LayoutOptions.Start, RowSpacing = 0 };
            Grid.SetRow(oneMatch, 2);
            cv_oneMatch = new OneMatch { StyleId = "cv_oneMatch" };
            oneMatch.Children.Add(cv_oneMatch);
            root.Children.Add(oneMatch);

            var stats = new Grid { RowSpacing = 0, BackgroundColor = Color.Transparent };
            stats.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            stats.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            stats.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            stats.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });

            var setGrid = new Grid { ColumnSpacing = 0 };
            for (int i = 0; i < 5; i++)
                setGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            txt_S = CreateTopLabel("txt_S", "TOTAL", 0, true);
            txt_S1 = CreateTopLabel("txt_S1", "SET 1", 1, true);
            txt_S2 = CreateTopLabel("txt_S2", "SET 2", 2, true);
            txt_S3 = CreateTopLabel("txt_S3", "SET 3", 3, true);
            txt_MT = CreateTopLabel("txt_MT", "MT", 4, false);
            setGrid.Children.Add(txt_S);
            setGrid.Children.Add(txt_S1);
            setGrid.Children.Add(txt_S2);
            setGrid.Children.Add(txt_S3);
            setGrid.Children.Add(txt_MT);
            var setRow = new StackLayout { Margin = new Thickness(5, 0, 0, 0) };
            Grid.SetColumn(setRow, 0);
            Grid.SetColumnSpan(setRow, 3);
            Grid.SetRow(setRow, 0);
            setRow.Children.Add(setGrid);
            stats.Children.Add(setRow);

            txt_stat_name_1 = CreateLineLabel("txt_stat_name_1", null, 0, true);
            txt_stat_name_1.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["PrimaryColor"];
            txt_stat_name_2 = CreateLineLabel("txt_stat_name_2", null, 2, true);
            stats.Children.Add(CreateStatRow(1, txt_stat_name_1, CreateLineLabel(null, AppResources.menu_statistic, 1, true), txt_stat_name_2));

            txt_ace1 = CreateLineLabel("txt_ace1", null, 0, false);
            txt_ace2 = CreateLineLabel("txt_ace2", null, 2, false);
            stats.Children.Add(CreateStatRow(2, txt_ace1, CreateLineLabel(null, AppResources.ace, 1, false), txt_ace2));

            txt_df1 = CreateLineLabel("txt_df1", null, 0, true);
            txt_df2 = CreateLineLabel("txt_df2", null, 2, true);
            stats.Children.Add(CreateStatRow(3, txt_df1, CreateLineLabel(null, AppResources.df, 1, true), txt_df2));

            txt_fs1001 = CreateLineLabel("txt_fs1001", null, 0, false);
            txt_fs1002 = CreateLineLabel("txt_fs1002", null, 2, false);
            stats.Children.Add(CreateStatRow(4, txt_fs1001, CreateLineLabel(null, AppResources.fs100, 1, false), txt_fs1002));

            txt_ss1001 = CreateLineLabel("txt_ss1001", null, 0, true);
            txt_ss1002 = CreateLineLabel("txt_ss1002", null, 2, true);
            stats.Children.Add(CreateStatRow(5, txt_ss1001, CreateLineLabel(null, AppResources.ss100, 1, true), txt_ss1002));

            txt_tp1 = CreateLineLabel("txt_tp1", null, 0, false);
            txt_tp2 = CreateLineLabel("txt_tp2", null, 2, false);
            stats.Children.Add(CreateStatRow(6, txt_tp1, CreateLineLabel(null, AppResources.tp, 1, false), txt_tp2));

            txt_bw1001 = CreateLineLabel("txt_bw1001", null, 0, true);
            txt_bw1002 = CreateLineLabel("txt_bw1002", null, 2, true);
            stats.Children.Add(CreateStatRow(7, txt_bw1001, CreateLineLabel(null, AppResources.bw100, 1, true), txt_bw1002));

            var statsHolder = new Grid { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(statsHolder, 3);
            statsHolder.Children.Add(stats);
            root.Children.Add(statsHolder);

            var matches = new Grid { VerticalOptions = LayoutOptions.Start, RowSpacing = 0 };
            Grid.SetRow(matches, 4);
            cv_match = new MatchNoSort { StyleId = "cv_match" };
            matches.Children.Add(cv_match);
            root.Children.Add(matches);

            Content = root;
        }

        /// <summary>
        /// TOTAL and SET 1 to SET 3 pass tappable as true and share the TapGestureRecognizer_Tapped
        /// handler. MT passes false and gets no recognizer.
        /// </summary>
        private Label CreateTopLabel(string name, string text, int column, bool tappable)
        {
            var label = new Label { StyleId = name, Text = text };
            Grid.SetColumn(label, column);
            label.SetDynamicResource(VisualElement.StyleProperty, "TopStat");
            if (tappable)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += TapGestureRecognizer_Tapped;
                label.GestureRecognizers.Add(tap);
            }
            return label;
        }

        /// <summary>
        /// A true whiteBackground overrides the style's LightGray. The rows pass true, false, true
        /// and so on from row 1 to row 7, which gives alternating white and gray stripes.
        /// </summary>
        private Label CreateLineLabel(string name, string text, int column, bool whiteBackground)
        {
            var label = new Label { StyleId = name, Text = text };
            Grid.SetColumn(label, column);
            label.SetDynamicResource(VisualElement.StyleProperty, "LineStat");
            if (whiteBackground)
                label.BackgroundColor = Color.White;
            return label;
        }

        /// <summary>
        /// With 3:4:3 star columns, the middle name label takes 40% of the width. The wrapper spans
        /// all three stats columns with the same left margin of 5 as the set header row.
        /// </summary>
        private StackLayout CreateStatRow(int row, Label left, Label middle, Label right)
        {
            var grid = new Grid { ColumnSpacing = 0 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.Children.Add(left);
            grid.Children.Add(middle);
            grid.Children.Add(right);

            var stack = new StackLayout { Margin = new Thickness(5, 0, 0, 0) };
            Grid.SetColumn(stack, 0);
            Grid.SetRow(stack, row);
            Grid.SetColumnSpan(stack, 3);
            stack.Children.Add(grid);
            return stack;
        }
    }
}
