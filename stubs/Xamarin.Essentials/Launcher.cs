// Stand-in for Xamarin.Essentials.Launcher, which the served package only declares off-device: the
// address goes to the system's opener, xdg-open, and where there is none this throws, as a device
// without a browser does.
using System.Diagnostics;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>
        /// Opens the address in the system's browser.
        /// </summary>
        public static Task OpenAsync(string uri)
        {
            Process.Start("xdg-open", "\"" + uri + "\"").Dispose();
            return Task.CompletedTask;
        }
    }
}
