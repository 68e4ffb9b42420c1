using System;
using System.IO;
using System.Linq;
using System.Threading;
using RENROLIN.Example;
using RENROLIN.Interfaces;
using RENROLIN.Views;
using Xamarin.Forms.Internals;
using XmlQuery;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RENROLIN.Tests
{
    // Starts the server replacement (once) and the app as the example does, with its own settings
    // folder, and records what the app asks of the phone.
    public class Harness : IAndroidMethods, IPdf
    {
        /// <summary>
        /// Started once for every test in the process. A second HttpListener on the same prefix
        /// fails to start.
        /// </summary>
        static XmlQueryServer server;

        public bool Closed { get; private set; }
        public string OpenedPdf { get; private set; }
        public string Settings { get; }

        public Harness(string settings = null)
        {
            // A fresh temp folder means each test starts with no saved settings. LanguageTests
            // passes an earlier harness's Settings to reopen its saved language.
            Settings = settings ?? Directory.CreateTempSubdirectory("renrolin").FullName;
        }

        public string Start(string address = "http://127.0.0.1")
        {
            // The server always listens on port 80. The address argument only changes what the app
            // is told through RENROLIN_SERVER.
            server ??= XmlQueryServer.Start("http://127.0.0.1:80/");
            // These variables are process-wide. That is one reason the assembly turns off test
            // parallelization.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Settings);
            Environment.SetEnvironmentVariable("RENROLIN_SERVER", address);
            Host.Start(this, this);
            return Phone.Screen();
        }

        public void CloseApp() => Closed = true;

        /// <summary>
        /// Keeps the path instead of opening anything, so a test can check which PDF went to the
        /// phone.
        /// </summary>
        public string OpenFile(string filePath) => OpenedPdf = filePath;

        public static string Tap(string name)
        {
            Assert.True(Phone.Tap(name), name + " is not on screen");
            return Phone.Screen();
        }

        public static string Select(string list, int index)
        {
            Assert.True(Phone.Select(list, index), $"{list} has no item {index} on screen");
            return Phone.Screen();
        }

        public static string Answer(bool ok)
        {
            Assert.True(Phone.Answer(ok), "no alert on screen");
            return Phone.Screen();
        }

        // The screen once it shows the text, for work that no async void method holds (the quiz's Task).
        public static string Await(string text)
        {
            // Waits at most 50 × 100 ms = 5 s, then returns the screen anyway, so the caller's
            // assertion fails on a timeout.
            for (var i = 0; i < 50 && !Phone.Screen().Contains(text); i++) Thread.Sleep(100);
            return Phone.Screen();
        }

        // The page part of the screen (after the menu and the title bar).
        public static string Page(string screen) => screen.Substring(screen.IndexOf("--- page"));

        // The title bar part of the screen.
        public static string Title(string screen)
        {
            // Expects the title marker before the page marker. Otherwise Substring gets a negative
            // start or length and throws.
            var start = screen.IndexOf("--- title ---");
            return screen.Substring(start, screen.IndexOf("--- page") - start);
        }
    }
}
