/*
 * Builds, in code, the row template for a list of matches. Each row is a three-row, six-column
 * grid: a header with round and start time, then one row per player holding name, ball marker, a
 * tick-and-score cell and three set scores. The constructor hands CreateMatchCell to a
 * DataTemplate, and that method assembles each row through PlaceInFrame, CreateScoreLabel,
 * CreateBall and CreateTickScore. All text and visibility come from bindings on the row's item.
 * Styles and colours are looked up by key through FindResource, which tries this view's resources
 * before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using Forms9Patch;


using MediaManager;

namespace RENROLIN.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchNoSort : ContentView
    {
        public MatchNoSort()
        {
            InitializeComponent();
            // InitializeComponent must run first because it creates the list element assigned
            // here. The template gets a factory method, so a new grid is built for each cell
            // rather than one grid being shared.
            list.ItemTemplate = new DataTemplate(CreateMatchCell);
        }

        private ViewCell CreateMatchCell()
        {
            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            // Star heights 34/33/33 split the cell in proportion, so with no row spacing a
            // 100-unit cell gives rows of about 34, 33 and 33.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33, GridUnitType.Star) });
            // Star weights sum to 105, so the name column takes 60/105 (about 57%) of the width.
            // The ball column takes 5/105 (about 5%), and each of the four score columns takes
            // 10/105 (about 9.5%).
            foreach (var width in new[] { 60, 5, 10, 10, 10, 10 })
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            }

            // Header: round and start time
            var header = PlaceInFrame(grid, 0, 0, "FrameStyleWhite", "StackLayoutStyleWhite", 6);
            // The Auto column shrinks to the round text and the Star column takes what remains,
            // which pushes the start time toward the right.
            var headerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var round = CreateScoreLabel("DrawRound");
            round.TextColor = FindResource<Color>("PrimaryColor");
            round.VerticalOptions = LayoutOptions.Center;
            round.HorizontalOptions = LayoutOptions.StartAndExpand;
            // This Add overload takes column first, then row.
            headerGrid.Children.Add(round, 0, 0);

            var startTime = CreateScoreLabel("StartTime");
            startTime.TextColor = FindResource<Color>("PrimaryColor");
            startTime.VerticalOptions = LayoutOptions.Center;
            startTime.HorizontalOptions = LayoutOptions.EndAndExpand;
            headerGrid.Children.Add(startTime, 1, 0);

            header.Children.Add(headerGrid);

            // Player A
            var nameA = CreateScoreLabel("DisplayName_A");
            nameA.FontAttributes = FontAttributes.Bold;
            nameA.HorizontalOptions = LayoutOptions.Start;
            PlaceInFrame(grid, 1, 0, "FrameStylePrimary", "StackLayoutStylePrimary").Children.Add(nameA);

            var ballA = CreateBall("imb_ball_a", 1, "BallA");
            PlaceInFrame(grid, 1, 1, "FrameStylePrimary", "StackLayoutStylePrimary").Children.Add(ballA);

            // Column 2 sits on a white frame, unlike the other player A cells.
            PlaceInFrame(grid, 1, 2, "FrameStyleWhite", "StackLayoutStyleWhite").Children.Add(CreateTickScore(1, "TickA", "Score_A[0]"));

            var setA1 = CreateScoreLabel("Score_A[1]");
            setA1.HorizontalOptions = LayoutOptions.CenterAndExpand;
            setA1.HorizontalTextAlignment = TextAlignment.Center;
            PlaceInFrame(grid, 1, 3, "FrameStylePrimary", "StackLayoutStylePrimary").Children.Add(setA1);

            var setA2 = CreateScoreLabel("Score_A[2]");
            setA2.HorizontalOptions = LayoutOptions.CenterAndExpand;
            setA2.HorizontalTextAlignment = TextAlignment.Center;
            // A null stack style leaves this StackLayout unstyled. Its background is bound to
            // PrimaryColor as a dynamic resource instead, so it follows later changes to that
            // resource.
            var setA2Stack = PlaceInFrame(grid, 1, 4, "FrameStylePrimary", null);
            setA2Stack.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            setA2Stack.Children.Add(setA2);

            var setA3 = CreateScoreLabel("Score_A[3]");
            // These attached values sit on a label whose parent is a StackLayout, so its place in
            // the outer grid comes from the frame that PlaceInFrame positions.
            Grid.SetRow(setA3, 1);
            Grid.SetColumn(setA3, 5);
            PlaceInFrame(grid, 1, 5, "FrameStylePrimary", "StackLayoutStylePrimary").Children.Add(setA3);

            // Player B
            var nameB = CreateScoreLabel("DisplayName_B");
            nameB.FontAttributes = FontAttributes.Bold;
            nameB.HorizontalOptions = LayoutOptions.Start;
            Grid.SetRow(nameB, 2);
            Grid.SetColumn(nameB, 0);
            PlaceInFrame(grid, 2, 0, "FrameStylePrimary", "StackLayoutStylePrimary").Children.Add(nameB);

            var ballB = CreateBall("imb_ball_b", 2, "BallB");
            PlaceInFrame(grid, 2, 1, "FrameStylePrimary", "StackLayoutStylePrimary").Children.Add(ballB);

            var tickB = PlaceInFrame(grid, 2, 2, "FrameStylePrimary", "StackLayoutStyleWhite");
            // Setting BackgroundColor directly gives it precedence over anything
            // StackLayoutStyleWhite sets for it.
            tickB.BackgroundColor = Color.White;
            tickB.Children.Add(CreateTickScore(2, "TickB", "Score_B[0]"));

            var setB1 = CreateScoreLabel("Score_B[1]");
            Grid.SetRow(setB1, 2);
            Grid.SetColumn(setB1, 3);
            PlaceInFrame(grid, 2, 3, "FrameStylePrimary", "StackLayoutStylePrimary").Children.Add(setB1);

            var setB2 = CreateScoreLabel("Score_B[2]");
            Grid.SetRow(setB2, 2);
            Grid.SetColumn(setB2, 4);
            PlaceInFrame(grid, 2, 4, "FrameStylePrimary", "StackLayoutStylePrimary").Children.Add(setB2);

            var setB3 = CreateScoreLabel("Score_B[3]");
            Grid.SetRow(setB3, 2);
            Grid.SetColumn(setB3, 5);
            PlaceInFrame(grid, 2, 5, "FrameStylePrimary", "StackLayoutStylePrimary").Children.Add(setB3);

            // Asks for a 100-unit row, which the star rows above divide.
            var cell = new ViewCell { Height = 100, View = grid };
            // Each cell gets its own name scope, so the two ball names can repeat in every row
            // without colliding, and each name resolves to that row's own image.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("imb_ball_a", ballA);
            ((INameScope)nameScope).RegisterName("imb_ball_b", ballB);
            return cell;
        }

        /// <summary>
        /// Wraps a new StackLayout in a Frame styled by key and puts the frame at the given row and
        /// column of the outer grid. It returns the stack so callers can add content. The header
        /// passes a span of 6 to cover every column.
        /// </summary>
        private StackLayout PlaceInFrame(Grid grid, int row, int column, string frameStyle, string stackStyle, int columnSpan = 1)
        {
            var frame = new Frame { Style = FindResource<Style>(frameStyle) };
            Grid.SetRow(frame, row);
            Grid.SetColumn(frame, column);
            if (columnSpan > 1)
            {
                Grid.SetColumnSpan(frame, columnSpan);
            }

            var stack = new StackLayout();
            // Only the player A set 2 cell passes null, which skips the lookup that would
            // otherwise fail on a missing key.
            if (stackStyle != null)
            {
                stack.Style = FindResource<Style>(stackStyle);
            }
            Grid.SetRow(stack, row);
            Grid.SetColumn(stack, column);
            if (columnSpan > 1)
            {
                Grid.SetColumnSpan(stack, columnSpan);
            }

            frame.Content = stack;
            grid.Children.Add(frame);
            return stack;
        }

        /// <summary>
        /// Makes a one-line label that shrinks its font to fit the width, down to size 1. The text
        /// is bound to a path on the row's item, and indexed paths such as Score_A[1] read that
        /// element.
        /// </summary>
        private Forms9Patch.Label CreateScoreLabel(string path)
        {
            var label = new Forms9Patch.Label
            {
                Lines = 1,
                AutoFit = AutoFit.Width,
                MinFontSize = 1,
                Style = FindResource<Style>("labelStyleScore")
            };
            label.SetBinding(Xamarin.Forms.Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// Makes a 12-unit-high ball image in column 1. It is visible only while the bound path is
        /// true. Its StyleId matches the name the caller registers in the cell's name scope.
        /// </summary>
        private static Image CreateBall(string name, int row, string path)
        {
            var ball = new Image
            {
                StyleId = name,
                Source = ImageSource.FromFile("ball.png"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 12
            };
            Grid.SetRow(ball, row);
            Grid.SetColumn(ball, 1);
            ball.SetBinding(VisualElement.IsVisibleProperty, path);
            return ball;
        }

        private Grid CreateTickScore(int row, string tickPath, string scorePath)
        {
            // A one-cell grid that stacks two children in the same cell.
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(grid, row);
            Grid.SetColumn(grid, 2);
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var tick = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 25,
                WidthRequest = 25,
                Source = ImageSource.FromFile("tick")
            };
            tick.SetBinding(VisualElement.IsVisibleProperty, tickPath);
            grid.Children.Add(tick, 0, 0);

            var score = CreateScoreLabel(scorePath);
            score.TextColor = FindResource<Color>("PrimaryColor");
            // Added after the tick, so the score is drawn over the tick image when both are
            // visible.
            grid.Children.Add(score, 0, 0);

            return grid;
        }

        /// <summary>
        /// Looks for the key in this view's own resources first and falls back to the application's
        /// dictionary. A key missing from both makes the indexer throw, and a value of the wrong
        /// type makes the cast throw.
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }
            return (T)Application.Current.Resources[key];
        }
    }
}
