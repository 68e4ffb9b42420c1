// Stand-in for Xamarin.Forms (not served by the registries here): the views, layouts, cells and
// value types that RENROLIN's pages use, holding their values for the text screen of Phone.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.PlatformConfiguration;

namespace Xamarin.Forms
{
    public class VisualElement : Element
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement));
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement));
        Style style;

        /// <summary>
        /// IsVisible and BackgroundColor are plain auto-properties here, not stored through the
        /// bindable properties declared above as they are in Xamarin.Forms.
        /// </summary>
        public bool IsVisible { get; set; } = true;
        /// <summary>
        /// Defaults to default(Color), all components zero, where Xamarin.Forms starts from
        /// Color.Default.
        /// </summary>
        public Color BackgroundColor { get; set; }
        public double HeightRequest { get; set; } = -1;
        public double WidthRequest { get; set; } = -1;
        public ResourceDictionary Resources { get; set; }

        public Style Style
        {
            get => style;
            set { style = value; value?.Apply(this); }
        }
    }

    public class View : VisualElement
    {
        public Thickness Margin { get; set; }
        public LayoutOptions HorizontalOptions { get; set; }
        public LayoutOptions VerticalOptions { get; set; }
        public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
    }

    public interface IGestureRecognizer { }

    public class TapGestureRecognizer : IGestureRecognizer
    {
        public event EventHandler Tapped;
        internal void SendTapped(View sender) => Tapped?.Invoke(sender, EventArgs.Empty);
    }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Label));

        public string Text { get; set; }
        public Color TextColor { get; set; }
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
        public int MaxLines { get; set; } = -1;
        public LineBreakMode LineBreakMode { get; set; }
        public Thickness Padding { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public event EventHandler Clicked;
        internal void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class ImageButton : View
    {
        public ImageSource Source { get; set; }
        public event EventHandler Clicked;
        internal void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
        public Aspect Aspect { get; set; }
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get; set; }
        public Color Color { get; set; }
    }

    public class ProgressBar : View
    {
        public double Progress { get; set; }
    }

    public class BoxView : View
    {
        public Color Color { get; set; }
        public double CornerRadius { get; set; }
    }

    public class WebView : View, IElementConfiguration<WebView>
    {
        public WebViewSource Source { get; set; }
        public IPlatformElementConfiguration<T, WebView> On<T>() where T : IConfigPlatform => new PlatformElementConfiguration<T, WebView>(this);
    }

    public abstract class WebViewSource
    {
        public static implicit operator WebViewSource(string url) => new UrlWebViewSource { Url = url };
    }

    public class UrlWebViewSource : WebViewSource
    {
        public string Url { get; set; }
        public override string ToString() => Url;
    }

    public abstract class ImageSource
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };

        public static implicit operator ImageSource(string source)
            => Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Scheme != "file" ? FromUri(uri) : FromFile(source);
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public override string ToString() => File;
    }

    public class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
        public override string ToString() => Uri.OriginalString;
    }

    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }
    }

    public class ContentView : Layout
    {
        View content;
        public View Content { get => content; set => content = Adopt(value); }
        internal override IEnumerable<BindableObject> LogicalChildren => new[] { content };
        internal override void AddContent(object child) => Content = (View)child;
    }

    public class Frame : ContentView
    {
        public float CornerRadius { get; set; }
        public bool HasShadow { get; set; }
        public bool IsClippedToBounds { get; set; }
    }

    /// <summary>
    /// Derives from ContentView here and only holds its content; in Xamarin.Forms ScrollView
    /// derives from Layout and scrolls.
    /// </summary>
    public class ScrollView : ContentView { }

    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout() { Children = CreateChildren(); }
        public IList<T> Children { get; }
        internal virtual IList<T> CreateChildren() => new ElementList<T>(this);
        internal override IEnumerable<BindableObject> LogicalChildren => Children;
        internal override void AddContent(object child) => Children.Add((T)child);
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public double Spacing { get; set; }
    }

    public class FlexLayout : Layout<View>
    {
        public FlexDirection Direction { get; set; }
    }

    public class AbsoluteLayout : Layout<View>
    {
        static readonly BindableProperty LayoutBoundsProperty = BindableProperty.Create("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout));
        static readonly BindableProperty LayoutFlagsProperty = BindableProperty.Create("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout));
        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
    }

    public class Grid : Layout<View>
    {
        static readonly BindableProperty RowProperty = BindableProperty.Create("Row", typeof(int), typeof(Grid), 0);
        static readonly BindableProperty ColumnProperty = BindableProperty.Create("Column", typeof(int), typeof(Grid), 0);
        static readonly BindableProperty RowSpanProperty = BindableProperty.Create("RowSpan", typeof(int), typeof(Grid), 1);
        static readonly BindableProperty ColumnSpanProperty = BindableProperty.Create("ColumnSpan", typeof(int), typeof(Grid), 1);

        public new GridChildren Children => (GridChildren)base.Children;
        internal override IList<View> CreateChildren() => new GridChildren(this);
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
        public double RowSpacing { get; set; }
        public double ColumnSpacing { get; set; }

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        public class GridChildren : ElementList<View>
        {
            internal GridChildren(Grid owner) : base(owner) { }
            public void Add(View view, int left, int top)
            {
                SetColumn(view, left);
                SetRow(view, top);
                Add(view);
            }
        }
    }

    public class RowDefinition { public GridLength Height { get; set; } }
    public class ColumnDefinition { public GridLength Width { get; set; } }

    public class DataTemplate
    {
        readonly Func<object> loadTemplate;
        public DataTemplate(Func<object> loadTemplate) { this.loadTemplate = loadTemplate; }
        public object CreateContent() => loadTemplate();
    }

    public class Cell : Element
    {
        public double Height { get; set; } = -1;
        public bool IsEnabled { get; set; } = true;
        public event EventHandler Tapped;
        internal void SendTapped() => Tapped?.Invoke(this, EventArgs.Empty);
    }

    public class ViewCell : Cell
    {
        View view;
        public View View { get => view; set => view = Adopt(value); }
        internal override IEnumerable<BindableObject> LogicalChildren => new[] { view };
        internal override void AddContent(object child) => View = (View)child;
    }

    public class ListView : View
    {
        object selectedItem;
        IEnumerable itemsSource;

        // Clearing the items clears the selection, which raises ItemSelected with no item.
        public IEnumerable ItemsSource { get => itemsSource; set { itemsSource = value; if (value == null) SelectedItem = null; } }
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate GroupHeaderTemplate { get; set; }
        public BindingBase GroupDisplayBinding { get; set; }
        public bool IsGroupingEnabled { get; set; }
        public bool HasUnevenRows { get; set; }
        public int RowHeight { get; set; } = -1;
        public object Footer { get; set; }
        public Color SeparatorColor { get; set; }
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (Equals(selectedItem, value)) return;
                selectedItem = value;
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value));
            }
        }

        // The rows as shown: group headers (item null) and items, each with its cell.
        internal IEnumerable<(object item, Cell cell)> Rows()
        {
            if (ItemsSource == null) yield break;
            foreach (var entry in ItemsSource)
            {
                if (IsGroupingEnabled)
                {
                    var header = GroupHeaderTemplate != null
                        ? MakeCell(GroupHeaderTemplate, entry)
                        : MakeCell(null, (GroupDisplayBinding as Binding)?.Evaluate(entry));
                    yield return (null, header);
                    foreach (var item in (IEnumerable)entry)
                        yield return (item, MakeCell(ItemTemplate, item));
                }
                else
                    yield return (entry, MakeCell(ItemTemplate, entry));
            }
        }

        /// <summary>
        /// With no template, or one that gives no Cell, this stub makes a ViewCell holding a Label
        /// of item.ToString(). Xamarin.Forms makes a TextCell with that text when there is no
        /// ItemTemplate.
        /// </summary>
        Cell MakeCell(DataTemplate template, object item)
        {
            var cell = template?.CreateContent() as Cell
                ?? new ViewCell { View = new Label { Text = item?.ToString() } };
            cell.Parent = this;
            cell.BindingContext = item;
            return cell;
        }
    }

    public struct Color
    {
        public Color(double r, double g, double b, double a = 1) { R = r; G = g; B = b; A = a; }
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public static readonly Color Transparent = new Color(1, 1, 1, 0);
        public static readonly Color White = new Color(1, 1, 1);
        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color LightGray = new Color(0.827, 0.827, 0.827);
        public static readonly Color Green = new Color(0, 0.5, 0);

        /// <summary>
        /// Accepts only 6 or 8 hex digits after an optional '#'. Shorter forms such as "#RGB",
        /// which Xamarin.Forms expands, make Substring throw here.
        /// </summary>
        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length == 6) hex = "FF" + hex;
            double Part(int i) => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255.0;
            return new Color(Part(2), Part(4), Part(6), Part(0));
        }
    }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double horizontal, double vertical) : this(horizontal, vertical, horizontal, vertical) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
    }

    public struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type = GridUnitType.Absolute) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);
    }

    public struct LayoutOptions
    {
        LayoutOptions(string name) { Name = name; }
        public string Name { get; }
        public static readonly LayoutOptions Start = new LayoutOptions(nameof(Start));
        public static readonly LayoutOptions Center = new LayoutOptions(nameof(Center));
        public static readonly LayoutOptions End = new LayoutOptions(nameof(End));
        public static readonly LayoutOptions Fill = new LayoutOptions(nameof(Fill));
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(nameof(StartAndExpand));
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(nameof(CenterAndExpand));
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(nameof(EndAndExpand));
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(nameof(FillAndExpand));
    }

    public enum TextAlignment { Start, Center, End }
    [Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum StackOrientation { Vertical, Horizontal }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum FlexDirection { Column, ColumnReverse, Row, RowReverse }
    [Flags] public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = 15 }

    // Values from XAML text and bound values, converted to a property's type.
    static class Converter
    {
        public static object To(Type type, object value)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (value is string text) return FromText(type, text.Trim());
            var implicitOperator = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (implicitOperator != null) return implicitOperator.Invoke(null, new[] { value });
            return type == typeof(string) ? value.ToString() : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static double[] Numbers(string text) => text.Split(',').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();

        static object FromText(Type type, string text)
        {
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type.IsEnum) return Enum.Parse(type, text.Replace("|", ","));
            if (type == typeof(Color))
                return text.StartsWith("#") ? Color.FromHex(text) : typeof(Color).GetField(text).GetValue(null);
            if (type == typeof(LayoutOptions)) return typeof(LayoutOptions).GetField(text).GetValue(null);
            if (type == typeof(ImageSource)) return (ImageSource)text;
            if (type == typeof(Thickness))
            {
                var n = Numbers(text);
                return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(Rectangle))
            {
                var n = Numbers(text);
                return new Rectangle(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(GridLength))
            {
                if (text == "Auto") return GridLength.Auto;
                if (text.EndsWith("*"))
                    return new GridLength(text.Length == 1 ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
                return new GridLength(double.Parse(text, CultureInfo.InvariantCulture));
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
