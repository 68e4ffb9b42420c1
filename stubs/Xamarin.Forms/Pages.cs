// Stand-in for Xamarin.Forms (not served by the registries here): pages, with the life cycle that
// the Android platform gives them (OnAppearing when a page comes on screen, OnDisappearing when it
// leaves, both posted to the UI thread as the platform does), and alerts answered through Phone.cs.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Page : VisualElement
    {
        bool shown;

        public string Title { get; set; }
        public Thickness Padding { get; set; }

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }

        internal virtual IEnumerable<Page> ShownPages => new Page[0];

        internal void SendAppearing()
        {
            if (shown) return;
            shown = true;
            OnAppearing();
            foreach (var page in ShownPages) page?.SendAppearing();
        }

        internal void SendDisappearing()
        {
            if (!shown) return;
            shown = false;
            OnDisappearing();
            foreach (var page in ShownPages) page?.SendDisappearing();
        }

        internal bool IsShown => shown;

        public Task DisplayAlert(string title, string message, string cancel)
            => Internals.Phone.Alert(title, message, null, cancel);

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
            => Internals.Phone.Alert(title, message, accept, cancel);
    }

    public class ContentPage : Page
    {
        View content;
        public View Content { get => content; set => content = Adopt(value); }
        internal override IEnumerable<BindableObject> LogicalChildren => new[] { content };
        internal override void AddContent(object child) => Content = (View)child;
    }

    public class NavigationPage : Page
    {
        static readonly BindableProperty TitleViewProperty = BindableProperty.Create("TitleView", typeof(View), typeof(NavigationPage));

        public NavigationPage(Page root) { CurrentPage = Adopt(root); }

        /// <summary>
        /// There is no navigation stack here, so CurrentPage stays the root page; in Xamarin.Forms
        /// it changes on PushAsync and PopAsync.
        /// </summary>
        public Page CurrentPage { get; }
        internal override IEnumerable<Page> ShownPages => new[] { CurrentPage };

        public static void SetTitleView(BindableObject bindable, View value)
        {
            bindable.SetValue(TitleViewProperty, value);
            if (bindable is Element page && value != null) value.Parent = page;
        }

        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
    }

    public class MasterDetailPage : Page
    {
        Page master, detail;

        public bool IsPresented { get; set; }
        /// <summary>
        /// Any page is taken here, null or untitled too; Xamarin.Forms throws when the master page
        /// has no Title.
        /// </summary>
        public Page Master { get => master; set => master = Adopt(value); }

        public Page Detail
        {
            get => detail;
            set
            {
                if (detail == value) return;
                var old = detail;
                detail = Adopt(value);
                if (IsShown) Internals.Phone.Replace(old, value);
            }
        }

        internal override IEnumerable<Page> ShownPages => new[] { master, detail };
    }
}
