using System;
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace ElderlyInfirmRota.Tests
{
    public class AppearanceAndLinkTests
    {
        [Fact]
        public void AppearanceMenuSetsTheWindowAndTheThemeAndIsKept()
        {
            var app = AppHost.Start();
            // As the choices below pair them, tag 1000 clears the appearance (null, Unspecified),
            // 1001 is light and 1002 is dark.
            var items = new[] { 1000, 1001, 1002 }.Select(tag => new NSMenuItem { Tag = tag }).ToArray();
            var choices = new[]
            {
                (Item: items[1], Appearance: NSAppearance.NameAqua, Theme: OSAppTheme.Light),
                (Item: items[2], Appearance: NSAppearance.NameDarkAqua, Theme: OSAppTheme.Dark),
                (Item: items[0], Appearance: null, Theme: OSAppTheme.Unspecified),
            };
            foreach (var choice in choices)
            {
                app.appearanceChanged(choice.Item);

                Assert.Equal(choice.Appearance, app.MainWindow.Appearance?.Name);
                Assert.Equal(choice.Theme, Application.Current.UserAppTheme);
                // The preference holds the enum's int value; the default of -1 matches no
                // OSAppTheme, so a missing key fails the check.
                Assert.Equal((int)choice.Theme, Preferences.Get("AppTheme", -1));
                foreach (var item in items)
                {
                    Assert.True(app.validateMenuItem(item));
                    Assert.Equal(item == choice.Item ? NSCellStateValue.On : NSCellStateValue.Off, item.State);
                }
            }

            app.appearanceChanged(items[2]);
            // Restart runs the entry point again under the same HOME, so the dark appearance has
            // to come back from the stored preference.
            Assert.Equal(NSAppearance.NameDarkAqua, AppHost.Restart().MainWindow.Appearance.Name);
        }

        [Fact]
        public void ALinkInThePreviewOpensOutsideAndTheScheduleStays()
        {
            AppHost.Start();
            var view = AppHost.Page.ScheduleWebView;
            var schedule = view.Source;
            var opener = Directory.CreateDirectory(Path.Combine(AppHost.Home, "bin")).FullName;
            var opened = Path.Combine(AppHost.Home, "opened");
            // The script writes its first argument to the file named by opened; the stub quotes
            // the address, so it arrives as one argument.
            File.WriteAllText(Path.Combine(opener, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            File.SetUnixFileMode(Path.Combine(opener, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            var path = Environment.GetEnvironmentVariable("PATH");
            try
            {
                // With only this folder on PATH, the stub's Process.Start can find this script and
                // no real opener.
                Environment.SetEnvironmentVariable("PATH", opener);
                var link = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, schedule, "https://example.org/rota");
                view.SendNavigating(link);

                Assert.True(link.Cancel);
                Assert.Same(schedule, view.Source);
                // The script runs in its own process, so the test polls for its output, at most
                // 100 times 50 ms, five seconds in all.
                for (int wait = 0; wait < 100 && !File.Exists(opened); wait++)
                {
                    Thread.Sleep(50);
                }
                Assert.Equal("https://example.org/rota", File.ReadAllText(opened).Trim());

                // Without a browser the page goes on.
                Environment.SetEnvironmentVariable("PATH", AppHost.Home);
                // HOME holds no xdg-open, so the stub's Process.Start throws; the link must still
                // be cancelled and the schedule kept.
                link = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, schedule, "https://example.org/other");
                view.SendNavigating(link);
                Assert.True(link.Cancel);
                Assert.Same(schedule, view.Source);
            }
            finally
            {
                // PATH belongs to the whole process; restoring it keeps the fake opener out of
                // later tests, which run one at a time.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
