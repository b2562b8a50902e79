/*
 * Registers this class with the Xamarin.Forms DependencyService as the macOS implementation of
 * IPrintService.
 */
using Xamarin.Forms;

[assembly: Dependency(typeof(ElderlyInfirmRota.MacOS.ApplePrintService))]

namespace ElderlyInfirmRota.MacOS
{
    public class ApplePrintService : IPrintService
    {
        public ApplePrintService()
        {
        }

        public void Print(WebView viewToPrint)
        {
        }
    }
}
