using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using AppKit;
using ElderlyInfirmRota.MacOS;
using ElderlyInfirmRota.PageModels;
using ElderlyInfirmRota.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElderlyInfirmRota.Tests
{
    /// <summary>
    /// Starts the app as MainClass does, on the stand-in host, with HOME in a new temporary folder,
    /// and works its page as a user would.
    /// </summary>
    static class AppHost
    {
        public static string Home { get; private set; }
        public static string AppFolder => Path.Combine(Home, "Documents", "Library", "ElderlyAndInfirmRota");
        public static string StylesFolder => Path.Combine(AppFolder, "Styles");
        public static string DataFile => Path.Combine(AppFolder, "ElderlyInfirmRotaData.xml");
        public static ElderlyInfirmPage Page => (ElderlyInfirmPage)Application.Current.MainPage;
        public static ElderlyInfirmPageModel Model => (ElderlyInfirmPageModel)Page.BindingContext;

        /// <summary>
        /// Starts the app for a new user.
        /// </summary>
        public static AppDelegate Start()
        {
            Home = Directory.CreateTempSubdirectory("rota-home").FullName;
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Home);
            return Restart();
        }

        /// <summary>
        /// Starts the app again for the same user.
        /// </summary>
        public static AppDelegate Restart()
        {
            typeof(AppDelegate).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            return (AppDelegate)NSApplication.SharedApplication.Delegate;
        }

        public static void Click(Button button) => ((IButtonController)button).SendClicked();

        /// <summary>
        /// Adds a name through the list's Add, entry and Apply.
        /// </summary>
        public static void AddName(Button add, Entry entry, Button apply, string name)
        {
            Click(add);
            entry.Text = name;
            Click(apply);
        }

        public static void AddNames(IEnumerable<string> elders, IEnumerable<string> publishers)
        {
            foreach (var elder in elders)
            {
                AddName(Page.AddElderButton, Page.SelectedElderEntry, Page.ElderEntryApplyButton, elder);
            }
            foreach (var publisher in publishers)
            {
                AddName(Page.AddPublisherButton, Page.SelectedPublisherEntry, Page.PublisherEntryApplyButton, publisher);
            }
        }

        /// <summary>
        /// Taps the list's row that shows the name.
        /// </summary>
        public static void TapRow(ListView list, string name)
        {
            var cell = (ViewCell)list.TemplatedItems.First(c => (string)c.BindingContext == name);
            var row = (StackLayout)cell.View;
            ((TapGestureRecognizer)row.GestureRecognizers[0]).SendTapped(row);
        }

        /// <summary>
        /// Answers every alert with the given choice, as the user would, and returns the messages shown.
        /// </summary>
        public static List<string> AnswerAlerts(object subscriber, bool accept)
        {
            var messages = new List<string>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Xamarin.Forms.Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Xamarin.Forms.Page.AlertSignalName, (page, alert) =>
            {
                messages.Add(alert.Message);
                alert.SetResult(accept);
            });
            return messages;
        }

        /// <summary>
        /// Reads the rota page: a row per table row, the elder's name first, then the cells.
        /// </summary>
        public static List<string[]> ReadRota(string html)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
            var page = XDocument.Load(XmlReader.Create(new StringReader(html.Replace("&nbsp;", "&#160;")), settings));
            return page.Descendants().Where(e => (string)e.Attribute("class") == "ElderText")
                .SelectMany(elder => elder.ElementsAfterSelf().First().Elements().Where(e => e.Name.LocalName == "tr")
                    .Select(tr => new[] { elder.Value }.Concat(tr.Elements().Select(td => td.Value.Trim())).ToArray()))
                .ToList();
        }

        /// <summary>
        /// The rota that the settings should give, worked out from today's date: per elder, per
        /// month the labels row, then a row per visit with the Mondays of the month.
        /// </summary>
        public static List<string[]> ExpectedRota(string[] elders, string[] publishers,
            int startingPublisher, int startingMonth, int months, int visits)
        {
            var labels = new[] { "Month", "Name", "Week 1", "Week 2", "Week 3", "Week 4", "Week 5" };
            var rota = new List<string[]>();
            var start = startingPublisher;
            foreach (var elder in elders)
            {
                for (int i = 0; i < months; i++)
                {
                    var first = new DateTime(DateTime.Now.Year, 1, 1).AddMonths(startingMonth + i);
                    var mondays = Enumerable.Range(0, DateTime.DaysInMonth(first.Year, first.Month))
                        .Select(day => first.AddDays(day))
                        .Where(date => date.DayOfWeek == DayOfWeek.Monday)
                        .Select(date => date.Day.ToString());
                    var weeks = mondays.Concat(Enumerable.Repeat("", 5)).Take(5);
                    rota.Add(new[] { elder }.Concat(labels).ToArray());
                    for (int j = 0; j < visits; j++)
                    {
                        var month = j == 0 ? first.ToString("MMMM") : "";
                        var publisher = publishers[(start + i * visits + j) % publishers.Length];
                        rota.Add(new[] { elder, month, publisher }.Concat(weeks).ToArray());
                    }
                }
                start += months * visits;
            }
            return rota;
        }
    }
}
