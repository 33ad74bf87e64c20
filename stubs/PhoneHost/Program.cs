// Stand-in for the phone's part in starting the app: it creates App, raises the lifecycle events, navigates to the
// first page and prints what the screen shows once a second. Usage: PhoneHost [seconds] [--resume]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Phone.Shell;
using StandClock;

namespace PhoneHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            bool resume = args.Contains("--resume");
            int seconds = int.Parse(args.FirstOrDefault(arg => !arg.StartsWith("--")) ?? "3");

            var app = new App();
            if (resume)
                PhoneApplicationService.Current.RaiseActivated(false);
            else
                PhoneApplicationService.Current.RaiseLaunching();
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));

            // Half a second off the page's timer, so that each line falls between two ticks.
            Thread.Sleep(500);
            for (int second = 0; second < seconds; second++)
            {
                Thread.Sleep(1000);
                Console.WriteLine(Screen.Read(Application.Current.RootVisual));
            }

            if (resume)
                PhoneApplicationService.Current.RaiseDeactivated();
            else
                PhoneApplicationService.Current.RaiseClosing();
            AppSettings saved = AppSettings.GetSettings();
            saved.ReadConfig("Settings1.1.1.xml");
            Console.WriteLine("saved: " + string.Join(", ", saved.Keys.Cast<string>().Select(key => key + "=" + saved[key])));
        }
    }

    /// <summary>
    /// What the screen shows, in tree order: the text of each visible TextBlock that is not in an unlit brush
    /// (alpha under 128), and each visible Path as its Name in brackets.
    /// </summary>
    public static class Screen
    {
        public static string Read(UIElement root)
        {
            var shown = new List<string>();
            Collect(root, shown);
            return string.Join(" ", shown.Where(text => !string.IsNullOrEmpty(text)));
        }

        private static void Collect(DependencyObject element, List<string> shown)
        {
            if (((UIElement)element).Visibility != Visibility.Visible)
                return;
            if (element is TextBlock textBlock && !(textBlock.Foreground is SolidColorBrush brush && brush.Color.A < 128))
                shown.Add(textBlock.Text);
            if (element is Path path)
                shown.Add("[" + path.Name + "]");
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                Collect(VisualTreeHelper.GetChild(element, i), shown);
        }
    }
}
