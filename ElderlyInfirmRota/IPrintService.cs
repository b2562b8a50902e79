using Xamarin.Forms;

namespace ElderlyInfirmRota
{
    /// <summary>
    /// This interface is for accessing platform specific print service
    /// </summary>
    public interface IPrintService
    {
        /// <summary>
        /// Each platform supplies its own implementation, and the view passed in is expected to
        /// already hold the rendered schedule.
        /// </summary>
        void Print(WebView viewToPrint);
    }
}
