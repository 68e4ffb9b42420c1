// The host's part: what RENROLIN's Android head project and the phone do. It sets the platform,
// points the app at the server that RENROLIN_SERVER names (this machine's by default), registers
// the platform services, starts the app and prints the screen; then it reads commands, one a line,
// and prints the screen after each: show, tap NAME, select NAME N, ok, cancel, quit.
using System;
using System.IO;
using RENROLIN.Interfaces;
using RENROLIN.Utils;
using RENROLIN.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RENROLIN.Example
{
    public static class Host
    {
        public static void Start(IAndroidMethods androidMethods, IPdf pdf)
        {
            Device.RuntimePlatform = Device.Android;
            var server = Environment.GetEnvironmentVariable("RENROLIN_SERVER");
            var uri = new Uri(string.IsNullOrEmpty(server) ? "http://127.0.0.1" : server);
            Constant.KEY_HTTP = uri.Scheme + "://";
            Constant.KEY_HTTP_SERVER = uri.Host;
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));
            DependencyService.RegisterSingleton(androidMethods);
            DependencyService.RegisterSingleton(pdf);
            Phone.Start(() => new App());
        }
    }

    class AndroidMethods : IAndroidMethods
    {
        public void CloseApp()
        {
            Console.WriteLine("(the app closes)");
            Environment.Exit(0);
        }
    }

    class PdfOpener : IPdf
    {
        public string OpenFile(string filePath)
        {
            Console.WriteLine("(the phone opens the PDF " + filePath + ")");
            return filePath;
        }
    }

    static class Program
    {
        static int Main()
        {
            try
            {
                Host.Start(new AndroidMethods(), new PdfOpener());
                Console.Write(Phone.Screen(false));
                Console.Write(Phone.Screen());
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var command = words.Length > 0 ? words[0] : "";
                    var done = command == "show"
                        || command == "tap" && words.Length == 2 && Phone.Tap(words[1])
                        || command == "select" && words.Length == 3 && int.TryParse(words[2], out var index) && Phone.Select(words[1], index)
                        || command == "ok" && Phone.Answer(true)
                        || command == "cancel" && Phone.Answer(false);
                    if (command == "quit") return 0;
                    if (!done) Console.WriteLine($"(nothing on screen for '{line.Trim()}'; commands: show, tap NAME, select NAME N, ok, cancel, quit)");
                    Console.Write(Phone.Screen());
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("(the app crashed) " + e);
                return 1;
            }
        }
    }
}
