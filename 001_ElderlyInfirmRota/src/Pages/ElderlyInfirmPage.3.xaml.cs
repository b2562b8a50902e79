using ElderlyInfirmRota.PageModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElderlyInfirmRota.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ElderlyInfirmPage : ContentPage
	{
		public ElderlyInfirmPage()
		{
			InitializeComponent();
			ScheduleWebView.Navigating += (s, e) =>
			{
				// Every link tapped in the schedule is cancelled here so the view keeps the
				// generated schedule; the URL opens externally instead.
				e.Cancel = true;
				try
				{
					Launcher.OpenAsync(e.Url);
				}
				catch (System.Exception ex)
				{                                    
					// An unexpected error occurred. No browser may be installed on the device.
				}
			};
		}
	}
}
