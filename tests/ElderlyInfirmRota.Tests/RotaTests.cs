/*
 * Exercises the rota page end to end through AppHost, which starts and restarts the app, adds
 * names, clicks buttons and reads the rota back out of the preview HTML. Each test begins with
 * AppHost.Start, so the settings, the data file and the styles folder come from that start, and
 * AppHost.Restart then shows what survives. SetRota drives the four pickers the way a user would.
 * AppHost.ExpectedRota gives the rows that each built preview must match. Two tests swap out
 * process-wide state, the platform services and the console, and put it back in a finally block so
 * that later tests see the host as before.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ElderlyInfirmRota.PageModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace ElderlyInfirmRota.Tests
{
    public class RotaTests
    {
        /// <summary>
        /// There are six publisher names, so a start index plus an offset past 5 wraps back to P0.
        /// </summary>
        static readonly string[] Publishers = { "P0", "P1", "P2", "P3", "P4", "P5" };

        /// <summary>
        /// Sets the four rota pickers as the user would.
        /// </summary>
        static void SetRota(int startingPublisher, int startingMonth, int months, int visits)
        {
            var page = AppHost.Page;
            page.StartingPublisherPicker.SelectedIndex = startingPublisher;
            page.StartingMonthPicker.SelectedIndex = startingMonth;
            // Months and visits are counts starting at 1, while picker indexes start at 0, so 2
            // months selects index 1.
            page.NumberMonthsPicker.SelectedIndex = months - 1;
            page.NumberPublishersPicker.SelectedIndex = visits - 1;
        }

        [Fact]
        public void SettingsAreStoredAndKeptByTheNextStart()
        {
            AppHost.Start();
            AppHost.AddNames(new[] { "Ann" }, Publishers);
            var page = AppHost.Page;
            // Month runs from 1 to 12, so taking it modulo 12 gives the zero-based index of the
            // following month: March (3) gives index 3, which is April, and December (12) gives 0,
            // which is January.
            var nextMonth = DateTime.Now.Month % 12;
            var pickers = new[] { page.StartingMonthPicker, page.StartingPublisherPicker, page.NumberMonthsPicker, page.NumberPublishersPicker };
            var keys = new[] { "StartingMonth", "StartingPublisher", "NumberMonths", "NumberPublishers" };
            var choices = new[] { nextMonth, 2, 11, 4 };
            // Each round first clicks Save & Update so the button is disabled. It then shows that
            // changing one picker writes its index to Preferences under the matching key and
            // enables the button again.
            for (int i = 0; i < pickers.Length; i++)
            {
                AppHost.Click(page.UpdateButton);
                Assert.False(page.UpdateButton.IsEnabled);
                pickers[i].SelectedIndex = choices[i];
                Assert.Equal(choices[i], Preferences.Get(keys[i], -1));
                Assert.True(page.UpdateButton.IsEnabled);
            }

            AppHost.Restart();
            page = AppHost.Page;
            // After the restart the starting month picker shows the current month, not the stored
            // next month. The other three pickers keep their stored indexes: 11 is twelve months
            // and 4 is five visits.
            Assert.Equal(DateTime.Now.Month - 1, page.StartingMonthPicker.SelectedIndex);
            Assert.Equal(2, page.StartingPublisherPicker.SelectedIndex);
            Assert.Equal(11, page.NumberMonthsPicker.SelectedIndex);
            Assert.Equal(4, page.NumberPublishersPicker.SelectedIndex);
        }

        [Fact]
        public void SaveAndUpdateRebuildsThePreviewAndDisablesItself()
        {
            AppHost.Start();
            AppHost.AddNames(new[] { "Ann" }, new[] { "Al" });
            // Adding names alone leaves them out of the preview; only the click below writes the
            // data file and rebuilds the preview.
            Assert.DoesNotContain("Ann", AppHost.Model.HtmlSource.Html);

            AppHost.Click(AppHost.Page.UpdateButton);

            Assert.Contains("Ann", File.ReadAllText(AppHost.DataFile));
            Assert.Contains("Ann", AppHost.Model.HtmlSource.Html);
            Assert.False(AppHost.Page.UpdateButton.IsEnabled);

            // With an elder and no publishers left, Save & Update still saves, and a new start works.
            AppHost.Model.DeletePublisherCommand.Execute("Al");
            AppHost.Click(AppHost.Page.UpdateButton);
            // No <Publisher> element is left in the saved file, yet the restart still loads the
            // one elder.
            Assert.DoesNotContain("<Publisher>", File.ReadAllText(AppHost.DataFile));
            AppHost.Restart();
            Assert.Equal(new[] { "Ann" }, AppHost.Model.EldersCollection);
        }

        [Fact]
        public void MacPreviewIsTheRotaThroughTheStylesheet()
        {
            AppHost.Start();
            AppHost.AddNames(new[] { "Ann", "Bob" }, new[] { "Al", "Bo", "Cy" });
            var month = DateTime.Now.Month - 1;
            SetRota(0, month, 1, 1);
            AppHost.Click(AppHost.Page.UpdateButton);

            var source = AppHost.Model.HtmlSource;
            // On macOS the preview HTML uses the styles folder as its base, so the relative
            // stylesheet link below resolves there, and building it leaves no source.xml behind in
            // that folder.
            Assert.Equal(AppHost.StylesFolder, source.BaseUrl);
            Assert.False(File.Exists(Path.Combine(AppHost.StylesFolder, "source.xml")));
            Assert.Contains("href=\"ElderlyInfirm-Schedule-v1.css\"", source.Html);
            // ReadRota parses the rows out of the HTML so they can be compared with the rows that
            // ExpectedRota computes from the same names and settings.
            var expected = AppHost.ExpectedRota(new[] { "Ann", "Bob" }, new[] { "Al", "Bo", "Cy" }, 0, month, 1, 1);
            Assert.Equal(expected, AppHost.ReadRota(source.Html));
        }

        [Fact]
        public void RotaWrapsPublishersAndMonthsAndMovesEachElderOn()
        {
            AppHost.Start();
            AppHost.AddNames(new[] { "E1", "E2" }, Publishers);

            // From December, two visits a month: E2 starts four places on, and wraps within a month.
            SetRota(1, 11, 2, 2);
            AppHost.Click(AppHost.Page.UpdateButton);
            var expected = AppHost.ExpectedRota(new[] { "E1", "E2" }, Publishers, 1, 11, 2, 2);
            // Index 1 plus four places is 5, giving P5, and the next index 6 wraps to 0, giving
            // P0. Skip(1) passes over E2's first row, so the third column of these two rows is
            // what gets compared.
            Assert.Equal(new[] { "P5", "P0" }, expected.Where(row => row[0] == "E2").Skip(1).Take(2).Select(row => row[2]));
            Assert.Equal(expected, AppHost.ReadRota(AppHost.Model.HtmlSource.Html));

            // One visit a month: E3 wraps from one month to the next.
            AppHost.AddNames(new[] { "E3" }, new string[0]);
            SetRota(1, 11, 2, 1);
            AppHost.Click(AppHost.Page.UpdateButton);
            expected = AppHost.ExpectedRota(new[] { "E1", "E2", "E3" }, Publishers, 1, 11, 2, 1);
            // Rows whose third column is Name are left out, leaving E3's one visit per month: P5
            // in the first month and P0, after wrapping, in the second.
            Assert.Equal(new[] { "P5", "P0" }, expected.Where(row => row[0] == "E3" && row[2] != "Name").Select(row => row[2]));
            Assert.Equal(expected, AppHost.ReadRota(AppHost.Model.HtmlSource.Html));
        }

        [Fact]
        public void OtherPlatformsInlineTheCssAndSkipWithoutAStartingPublisher()
        {
            AppHost.Start();
            AppHost.AddNames(new[] { "Ann", "Bob" }, Publishers);
            SetRota(1, 10, 2, 2);
            AppHost.Click(AppHost.Page.UpdateButton);
            // Device.PlatformServices is static, so the host's value is kept here and put back in
            // the finally block; without that, later tests would run as Android.
            var mac = Device.PlatformServices;
            Device.PlatformServices = new OtherPlatformServices(mac);
            try
            {
                // This is a freshly built model, not the page's. Only the starting month is set on
                // it, yet the expected rota uses publisher index 1, 2 months and 2 visits, the
                // values SetRota stored above.
                var model = new ElderlyInfirmPageModel();
                model.StartingMonthIndex = 10;
                model.RebuildHtmlSource();

                // Off macOS the stylesheet's rules appear in the HTML itself, and no base URL is
                // set.
                Assert.Contains(".ElderText", model.HtmlSource.Html);
                Assert.Null(model.HtmlSource.BaseUrl);
                var expected = AppHost.ExpectedRota(new[] { "Ann", "Bob" }, Publishers, 1, 10, 2, 2);
                Assert.Equal(expected, AppHost.ReadRota(model.HtmlSource.Html));

                var built = model.HtmlSource;
                // With no starting publisher chosen, the rebuild leaves the very same HtmlSource
                // object in place rather than building a new one.
                model.StartingPublisherIndex = -1;
                model.RebuildHtmlSource();
                Assert.Same(built, model.HtmlSource);
            }
            finally
            {
                Device.PlatformServices = mac;
            }
        }

        [Fact]
        public void PreviewIsBuiltWhenThePageAppears()
        {
            AppHost.Start();
            AppHost.AddNames(new[] { "Ann" }, new[] { "Al" });

            // Sending Disappearing and then Appearing builds the preview with the added names and
            // leaves Save & Update disabled.
            AppHost.Page.SendDisappearing();
            AppHost.Page.SendAppearing();

            Assert.Contains("Ann", AppHost.Model.HtmlSource.Html);
            Assert.False(AppHost.Page.UpdateButton.IsEnabled);
        }

        [Fact]
        public void StylesListTheXslFilesAndKeepTheChoice()
        {
            AppHost.Start();
            AppHost.AddNames(new[] { "Ann" }, new[] { "Al" });
            var standard = Path.Combine(AppHost.StylesFolder, "ElderlyInfirm-Schedule-v1.xsl");
            var large = Path.Combine(AppHost.StylesFolder, "Large.xsl");
            // This is a copy of the standard sheet that differs only in its title, so a preview
            // built from it can be told apart.
            File.WriteAllText(large, File.ReadAllText(standard).Replace("<title>Report</title>", "<title>Large</title>"));
            // A lone .css file must not show up as a style; the picker lists .xsl files by name
            // without their extension.
            File.WriteAllText(Path.Combine(AppHost.StylesFolder, "Plain.css"), "");
            AppHost.Restart();
            var picker = AppHost.Page.StylesPicker;
            // Order is not checked here, so the names are sorted before comparing.
            Assert.Equal(new[] { "ElderlyInfirm-Schedule-v1", "Large" }, picker.ItemsSource.Cast<string>().OrderBy(name => name));

            picker.SelectedItem = "Large";
            // Choosing a style stores its name under StyleSheet and marks the page as changed.
            Assert.Equal("Large", Preferences.Get("StyleSheet", ""));
            Assert.True(AppHost.Page.UpdateButton.IsEnabled);
            AppHost.Click(AppHost.Page.UpdateButton);
            Assert.Contains("<title>Large</title>", AppHost.Model.HtmlSource.Html);

            // With the chosen sheet gone, the next start falls back to the standard style even
            // though StyleSheet still names Large.
            File.Delete(large);
            AppHost.Restart();
            Assert.Equal("ElderlyInfirm-Schedule-v1", AppHost.Page.StylesPicker.SelectedItem);
        }

        [Fact]
        public void InstallCopiesNewPickedStyles()
        {
            AppHost.Start();
            // The picked files are written into a folder under Home, outside the styles folder.
            var picked = Directory.CreateDirectory(Path.Combine(AppHost.Home, "picked")).FullName;
            var files = new[] { "New.xsl", "New.css", "ElderlyInfirm-Schedule-v1.xsl", "notes.txt" }.Select(name => Path.Combine(picked, name)).ToArray();
            foreach (var file in files)
            {
                File.WriteAllText(file, "picked");
            }
            // Console input and output are process-wide, so the old ones are kept and restored in
            // the finally block.
            var input = Console.In;
            var output = Console.Out;
            var panel = new StringWriter();
            Console.SetOut(panel);
            try
            {
                // The first click reads the four paths, one per line, followed by an empty line.
                // The second click reads only an empty line, and the checks below hold after both
                // clicks.
                Console.SetIn(new StringReader(string.Join("\n", files) + "\n\n"));
                AppHost.Click(AppHost.Page.InstallStyleButton);
                Console.SetIn(new StringReader("\n"));
                AppHost.Click(AppHost.Page.InstallStyleButton);
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
            }

            Assert.Contains("Select Files", panel.ToString());
            var installed = Directory.GetFiles(AppHost.StylesFolder).Select(Path.GetFileName).OrderBy(name => name);
            // Only the .xsl and .css files are copied, so notes.txt is left out. The existing
            // standard sheet is not overwritten by the picked file of the same name.
            Assert.Equal(new[] { "ElderlyInfirm-Schedule-v1.css", "ElderlyInfirm-Schedule-v1.xsl", "New.css", "New.xsl" }, installed);
            Assert.NotEqual("picked", File.ReadAllText(Path.Combine(AppHost.StylesFolder, "ElderlyInfirm-Schedule-v1.xsl")));
            // Without sorting, this also checks the order: the standard style comes before New.
            Assert.Equal(new[] { "ElderlyInfirm-Schedule-v1", "New" }, AppHost.Page.StylesPicker.ItemsSource.Cast<string>());
        }

        /// <summary>
        /// The host's platform services, reporting another platform than macOS.
        /// </summary>
        class OtherPlatformServices : IPlatformServices
        {
            /// <summary>
            /// These are the real services, to which every member except RuntimePlatform forwards.
            /// </summary>
            readonly IPlatformServices _host;

            public OtherPlatformServices(IPlatformServices host)
            {
                _host = host;
            }

            /// <summary>
            /// This is the one changed member, making Device.RuntimePlatform read as Android
            /// instead of macOS.
            /// </summary>
            public string RuntimePlatform => Device.Android;
            public bool IsInvokeRequired => _host.IsInvokeRequired;
            public OSAppTheme RequestedTheme => _host.RequestedTheme;
            public void BeginInvokeOnMainThread(Action action) => _host.BeginInvokeOnMainThread(action);
            public Ticker CreateTicker() => _host.CreateTicker();
            public Assembly[] GetAssemblies() => _host.GetAssemblies();
            public string GetHash(string input) => _host.GetHash(input);
            public string GetMD5Hash(string input) => _host.GetMD5Hash(input);
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => _host.GetNamedSize(size, targetElementType, useOldSizes);
            public Color GetNamedColor(string name) => _host.GetNamedColor(name);
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => _host.GetNativeSize(view, widthConstraint, heightConstraint);
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => _host.GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => _host.GetUserStoreForApplication();
            public void OpenUriAction(Uri uri) => _host.OpenUriAction(uri);
            public void QuitApplication() => _host.QuitApplication();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => _host.StartTimer(interval, callback);
        }
    }
}
