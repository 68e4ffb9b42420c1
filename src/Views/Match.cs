/*
 * Builds, in code, the list cell that shows one match: a 100-unit-high ViewCell holding a 3-row,
 * 6-column grid with a header row for round and start time, then one row per side with name, ball
 * marker, a tick-or-score cell and three score cells. LoadDataTemplate assembles the layout and
 * leans on the static helpers. CreateFrame wraps each piece in a StackLayout inside a styled Frame
 * and places both at the same grid cell. Styles and colours come from
 * Application.Current.Resources by key, and text and visibility come from bindings on the cell's
 * binding context, such as DisplayName_A, Score_B[2] or BallA.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RENROLIN.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePath("Views\\Match.xaml")]
	public partial class Match : ContentView
	{
		private sealed partial class MatchCellTemplate
		{
			/// <summary>
			/// Returns the finished ViewCell as object, which is the shape a DataTemplate factory
			/// expects.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell { Height = 100d };

				var grid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d };
				// Star rows split the height 34:33:33, so with the 100-unit cell the header gets
				// about 34 units and each side about 33, before frame padding.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33, GridUnitType.Star) });
				// Column stars total 60+5+10+10+10+10 = 105, so the name column gets 60/105 (about
				// 57%), the ball column about 5% and each of the four score columns about 9.5%.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

				// Header: round and start time
				var headerGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d };
				// The Auto column sizes to the round text and the star column takes the rest,
				// which lets the start time sit at the right edge.
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var roundLabel = CreateScoreLabel("DrawRound");
				Grid.SetColumn(roundLabel, 0);
				roundLabel.TextColor = FindResource<Color>("PrimaryColor");
				roundLabel.VerticalOptions = LayoutOptions.Center;
				roundLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				headerGrid.Children.Add(roundLabel);

				var startTimeLabel = CreateScoreLabel("StartTime");
				Grid.SetColumn(startTimeLabel, 1);
				startTimeLabel.TextColor = FindResource<Color>("PrimaryColor");
				startTimeLabel.VerticalOptions = LayoutOptions.Center;
				startTimeLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
				headerGrid.Children.Add(startTimeLabel);

				var headerStack = CreateStack("StackLayoutStyleWhite");
				var headerFrame = CreateFrame(0, 0, "FrameStyleWhite", headerStack, headerGrid);
				// CreateFrame placed both at row 0, column 0, so spanning 6 columns is what
				// stretches the header across the whole row.
				Grid.SetColumnSpan(headerStack, 6);
				Grid.SetColumnSpan(headerFrame, 6);
				grid.Children.Add(headerFrame);

				// Side A
				var nameLabelA = CreateScoreLabel("DisplayName_A");
				nameLabelA.FontAttributes = FontAttributes.Bold;
				nameLabelA.HorizontalOptions = LayoutOptions.Start;
				grid.Children.Add(CreateFrame(1, 0, "FrameStylePrimary", CreateStack("StackLayoutStylePrimary"), nameLabelA));

				var ballA = CreateBallImage(1, 1, "BallA");
				grid.Children.Add(CreateFrame(1, 1, "FrameStylePrimary", CreateStack("StackLayoutStylePrimary"), ballA));

				// Column 2 overlays a tick image and the Score_A[0] text in one cell, so either or
				// both can show depending on the bound values.
				var tickGridA = CreateTickGrid(1, 2, "TickA", "Score_A[0]");
				grid.Children.Add(CreateFrame(1, 2, "FrameStyleWhite", CreateStack("StackLayoutStyleWhite"), tickGridA));

				var scoreLabelA1 = CreateScoreLabel("Score_A[1]");
				scoreLabelA1.HorizontalOptions = LayoutOptions.CenterAndExpand;
				scoreLabelA1.HorizontalTextAlignment = TextAlignment.Center;
				grid.Children.Add(CreateFrame(1, 3, "FrameStylePrimary", CreateStack("StackLayoutStylePrimary"), scoreLabelA1));

				// This stack gets no style from resources; its background follows the PrimaryColor
				// resource dynamically, so it updates if that resource is replaced.
				var scoreStackA2 = new StackLayout();
				scoreStackA2.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
				var scoreLabelA2 = CreateScoreLabel("Score_A[2]");
				scoreLabelA2.HorizontalOptions = LayoutOptions.CenterAndExpand;
				scoreLabelA2.HorizontalTextAlignment = TextAlignment.Center;
				grid.Children.Add(CreateFrame(1, 4, "FrameStylePrimary", scoreStackA2, scoreLabelA2));

				var scoreLabelA3 = CreateScoreLabel("Score_A[3]");
				Grid.SetRow(scoreLabelA3, 1);
				Grid.SetColumn(scoreLabelA3, 5);
				grid.Children.Add(CreateFrame(1, 5, "FrameStylePrimary", CreateStack("StackLayoutStylePrimary"), scoreLabelA3));

				// Side B
				var nameLabelB = CreateScoreLabel("DisplayName_B");
				Grid.SetRow(nameLabelB, 2);
				Grid.SetColumn(nameLabelB, 0);
				nameLabelB.FontAttributes = FontAttributes.Bold;
				nameLabelB.HorizontalOptions = LayoutOptions.Start;
				grid.Children.Add(CreateFrame(2, 0, "FrameStylePrimary", CreateStack("StackLayoutStylePrimary"), nameLabelB));

				var ballB = CreateBallImage(2, 1, "BallB");
				grid.Children.Add(CreateFrame(2, 1, "FrameStylePrimary", CreateStack("StackLayoutStylePrimary"), ballB));

				// The explicit white background is set after the style, so it overrides whatever
				// background the StackLayoutStyleWhite style gives.
				var tickStackB = CreateStack("StackLayoutStyleWhite");
				tickStackB.BackgroundColor = Color.White;
				var tickGridB = CreateTickGrid(2, 2, "TickB", "Score_B[0]");
				grid.Children.Add(CreateFrame(2, 2, "FrameStylePrimary", tickStackB, tickGridB));

				var scoreLabelB1 = CreateScoreLabel("Score_B[1]");
				Grid.SetRow(scoreLabelB1, 2);
				Grid.SetColumn(scoreLabelB1, 3);
				grid.Children.Add(CreateFrame(2, 3, "FrameStylePrimary", CreateStack("StackLayoutStylePrimary"), scoreLabelB1));

				var scoreLabelB2 = CreateScoreLabel("Score_B[2]");
				Grid.SetRow(scoreLabelB2, 2);
				Grid.SetColumn(scoreLabelB2, 4);
				grid.Children.Add(CreateFrame(2, 4, "FrameStylePrimary", CreateStack("StackLayoutStylePrimary"), scoreLabelB2));

				var scoreLabelB3 = CreateScoreLabel("Score_B[3]");
				Grid.SetRow(scoreLabelB3, 2);
				Grid.SetColumn(scoreLabelB3, 5);
				grid.Children.Add(CreateFrame(2, 5, "FrameStylePrimary", CreateStack("StackLayoutStylePrimary"), scoreLabelB3));

				// The name scope on the cell lets the two ball images be found by these names
				// within each cell instance.
				var nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);
				((INameScope)nameScope).RegisterName("imb_ball_a", ballA);
				((INameScope)nameScope).RegisterName("imb_ball_b", ballB);

				cell.View = grid;
				return cell;
			}

			/// <summary>
			/// Reads only application-level resources and casts the result, so the key must be
			/// present there with a value of type T; a null Application.Current or a missing key
			/// fails here rather than falling back.
			/// </summary>
			private static T FindResource<T>(string key)
			{
				return (T)Application.Current.Resources[key];
			}

			private static StackLayout CreateStack(string styleKey)
			{
				return new StackLayout { Style = FindResource<Style>(styleKey) };
			}

			/// <summary>
			/// Builds the nesting Frame &gt; StackLayout &gt; content and gives the stack and the
			/// frame the same row and column; the caller adds the returned frame to the grid. Each
			/// call needs a fresh stack and content, since a view can have only one parent.
			/// </summary>
			private static Frame CreateFrame(int row, int column, string frameStyleKey, StackLayout stack, View content)
			{
				Grid.SetRow(stack, row);
				Grid.SetColumn(stack, column);
				stack.Children.Add(content);

				var frame = new Frame { Style = FindResource<Style>(frameStyleKey), Content = stack };
				Grid.SetRow(frame, row);
				Grid.SetColumn(frame, column);
				return frame;
			}

			/// <summary>
			/// Creates a single-line Forms9Patch label whose font shrinks to fit its width, down to
			/// size 1, and binds its Text to the given path; properties that callers set afterwards
			/// override the values from labelStyleScore.
			/// </summary>
			private static Forms9Patch.Label CreateScoreLabel(string textPath)
			{
				var label = new Forms9Patch.Label
				{
					Lines = 1,
					AutoFit = Forms9Patch.AutoFit.Width,
					MinFontSize = 1d,
					Style = FindResource<Style>("labelStyleScore")
				};
				label.SetBinding(Xamarin.Forms.Label.TextProperty, textPath);
				return label;
			}

			/// <summary>
			/// The ball is a 12-unit-high image whose visibility follows a boolean binding, so each
			/// side shows its marker only while its path is true.
			/// </summary>
			private static Image CreateBallImage(int row, int column, string visiblePath)
			{
				var image = new Image
				{
					Source = "ball.png",
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					HeightRequest = 12d
				};
				Grid.SetRow(image, row);
				Grid.SetColumn(image, column);
				image.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
				return image;
			}

			/// <summary>
			/// Returns a one-cell grid that stacks a 25×25 tick image and a score label in the same
			/// cell; the label is added second, so it is drawn over the tick.
			/// </summary>
			private static Grid CreateTickGrid(int row, int column, string tickPath, string scorePath)
			{
				var tickGrid = new Grid
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow(tickGrid, row);
				Grid.SetColumn(tickGrid, column);
				tickGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				tickGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var tick = new Image
				{
					HorizontalOptions = LayoutOptions.Center,
					HeightRequest = 25d,
					WidthRequest = 25d,
					Source = "tick"
				};
				// The tick shows or hides from tickPath on its own, independent of the score text
				// bound from scorePath.
				tick.SetBinding(VisualElement.IsVisibleProperty, tickPath);
				Grid.SetRow(tick, 0);
				Grid.SetColumn(tick, 0);
				tickGrid.Children.Add(tick);

				var scoreLabel = CreateScoreLabel(scorePath);
				scoreLabel.TextColor = FindResource<Color>("PrimaryColor");
				Grid.SetRow(scoreLabel, 0);
				Grid.SetColumn(scoreLabel, 0);
				tickGrid.Children.Add(scoreLabel);

				return tickGrid;
			}
		}
	}
}
