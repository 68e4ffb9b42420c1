// Stand-in for the Android platform under Xamarin.Forms (no device or emulator here): one UI thread
// that runs posted work in order and can run until idle, the screen as text, and the user's input
// (taps, list selection, answers to alerts). The example and the tests drive the app through it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Internals
{
    public static class Phone
    {
        class PendingAlert
        {
            public string Title, Message, Accept, Cancel;
            public TaskCompletionSource<bool> Answer;
        }

        static UiThread ui;
        static readonly List<PendingAlert> alerts = new List<PendingAlert>();

        // Starts the UI thread and creates the application on it.
        public static void Start(Func<Application> createApplication)
        {
            ui = new UiThread();
            alerts.Clear();
            Run(() => createApplication(), false);
        }

        // Runs an action on the UI thread, then waits until the UI thread is idle (or only until the action is done).
        public static void Run(Action action, bool untilIdle = true)
        {
            using (var done = new ManualResetEventSlim())
            {
                ui.Post(_ => { try { action(); } finally { done.Set(); } }, null);
                if (untilIdle) ui.WaitIdle();
                else done.Wait();
            }
        }

        public static string Screen(bool whenIdle = true)
        {
            string text = null;
            if (whenIdle) ui.WaitIdle();
            Run(() => text = Render(), false);
            return text;
        }

        public static bool Tap(string name)
        {
            var found = false;
            Run(() =>
            {
                var view = Visible().OfType<View>().FirstOrDefault(v => v.StyleId == name && (v is Button || v is ImageButton || v.GestureRecognizers.Any()));
                if (found = view != null)
                {
                    if (view is Button button) button.SendClicked();
                    else if (view is ImageButton imageButton) imageButton.SendClicked();
                    else foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view);
                }
            });
            return found;
        }

        public static bool Select(string name, int index)
        {
            var found = false;
            Run(() =>
            {
                var list = Visible().OfType<ListView>().FirstOrDefault(l => l.StyleId == name);
                var row = list?.Rows().Where(r => r.item != null).Skip(index).FirstOrDefault();
                if (found = row?.cell != null && row.Value.cell.IsEnabled)
                {
                    list.SelectedItem = row.Value.item;
                    row.Value.cell.SendTapped();
                }
            });
            return found;
        }

        // Answers the alert on screen: true for its accept button, false for its cancel button.
        public static bool Answer(bool accept)
        {
            var found = false;
            Run(() =>
            {
                var alert = alerts.FirstOrDefault();
                if (found = alert != null)
                {
                    alerts.Remove(alert);
                    alert.Answer.SetResult(accept && alert.Accept != null);
                }
            });
            return found;
        }

        internal static Task<bool> Alert(string title, string message, string accept, string cancel)
        {
            var alert = new PendingAlert { Title = title, Message = message, Accept = accept, Cancel = cancel, Answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously) };
            alerts.Add(alert);
            return alert.Answer.Task;
        }

        internal static bool AlertShown => alerts.Count > 0;

        // A page that leaves the screen and the one that comes, told on the UI thread after the change.
        internal static void Replace(Page old, Page now)
        {
            void Change() { old?.SendDisappearing(); now?.SendAppearing(); }
            if (SynchronizationContext.Current is UiThread thread) thread.Post(_ => Change(), null);
            else Change();
        }

        // What is on screen: the menu, the title view of the current page, and the current page.
        static IEnumerable<(string part, Element element)> Parts()
        {
            var main = Application.Current?.MainPage;
            var page = main;
            if (main is MasterDetailPage masterDetail)
            {
                yield return ("menu", masterDetail.Master);
                page = masterDetail.Detail;
            }
            if (page is NavigationPage navigation) page = navigation.CurrentPage;
            if (page == null) yield break;
            var titleView = NavigationPage.GetTitleView(page);
            if (titleView != null) yield return ("title", titleView);
            yield return ("page " + page.GetType().Name, page);
        }

        static IEnumerable<Element> Visible()
            => Parts().Reverse().SelectMany(p => Walk(p.element));

        static IEnumerable<Element> Walk(Element element)
        {
            if (element == null || element is VisualElement v && !v.IsVisible) yield break;
            yield return element;
            foreach (var child in element.LogicalChildren.OfType<Element>())
                foreach (var e in Walk(child)) yield return e;
        }

        static string Render()
        {
            var text = new StringBuilder();
            var alert = alerts.FirstOrDefault();
            if (alert != null)
                text.AppendLine($"ALERT {alert.Title} | {alert.Message} | " + (alert.Accept != null ? $"ok: [{alert.Accept}] cancel: [{alert.Cancel}]" : $"ok: [{alert.Cancel}]"));
            foreach (var (part, root) in Parts())
            {
                text.AppendLine($"--- {part} ---");
                foreach (var element in Walk(root))
                {
                    var shown = Describe(element);
                    if (element is ListView list)
                    {
                        text.AppendLine($"{element.StyleId ?? "list"}:");
                        var index = 0;
                        foreach (var (item, cell) in list.Rows())
                        {
                            var cellText = string.Join(" | ", Walk(cell).Select(Describe).Where(d => !string.IsNullOrEmpty(d)));
                            text.AppendLine(item == null ? $"  == {cellText} ==" : $"  {(Equals(item, list.SelectedItem) ? "*" : " ")}{index++}. {cellText}");
                        }
                    }
                    else if (!string.IsNullOrEmpty(shown))
                        text.AppendLine(element.StyleId != null ? $"{element.StyleId}: {shown}" : shown);
                }
            }
            return text.ToString();
        }

        static string Describe(Element element)
        {
            switch (element)
            {
                case Label label: return label.MaxLines > 0 && !string.IsNullOrEmpty(label.Text) ? $"{label.Text} (at most {label.MaxLines} lines)" : label.Text;
                case Button button: return $"[{button.Text}]";
                case ImageButton imageButton: return $"[image {imageButton.Source}]";
                case Image image: return image.Source?.ToString();
                case ActivityIndicator busy: return busy.IsRunning ? "(busy)" : null;
                case ListView _: return null;
                case WebView web:
                    var pdf = web.GetType().GetProperty("Uri")?.GetValue(web);
                    return pdf != null ? $"pdf {pdf}" : $"web {web.Source}";
            }
            var source = element.GetType().GetProperty("Source")?.GetValue(element);
            return source != null ? $"{element.GetType().Name} {source}" : null;
        }

        // The one UI thread: posted work runs in order; idle is nothing queued, no async void work
        // running (or all of it waiting on an alert), and nothing posted for a short while.
        class UiThread : SynchronizationContext
        {
            readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
            readonly Stopwatch sinceActivity = Stopwatch.StartNew();
            int queued, operations;
            Exception crash;

            public UiThread()
            {
                new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (var (callback, state) in queue.GetConsumingEnumerable())
                    {
                        try { callback(state); }
                        catch (Exception e) { crash = crash ?? e; }
                        lock (sinceActivity) sinceActivity.Restart();
                        Interlocked.Decrement(ref queued);
                    }
                }) { IsBackground = true, Name = "UI" }.Start();
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref queued);
                lock (sinceActivity) sinceActivity.Restart();
                queue.Add((d, state));
            }

            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override void OperationStarted() => Interlocked.Increment(ref operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref operations);

            public void WaitIdle()
            {
                var waited = Stopwatch.StartNew();
                while (waited.Elapsed < TimeSpan.FromSeconds(60))
                {
                    if (crash != null)
                    {
                        var e = crash;
                        crash = null;
                        ExceptionDispatchInfo.Capture(e).Throw();
                    }
                    long quiet;
                    lock (sinceActivity) quiet = sinceActivity.ElapsedMilliseconds;
                    if (queued == 0 && (operations == 0 || AlertShown) && quiet > 300) return;
                    Thread.Sleep(20);
                }
                throw new TimeoutException("the UI thread did not become idle");
            }
        }
    }
}
