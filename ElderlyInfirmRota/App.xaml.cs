using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ElderlyInfirmRota.Pages;

namespace ElderlyInfirmRota
{
    public partial class App : Application
    {
        public App ()
        {
            // Loads the XAML half of this partial class before the first page is created.
            InitializeComponent ();

            // ElderlyInfirmPage becomes the root page shown at launch.
            MainPage = new ElderlyInfirmPage();
        }

        /// <summary>
        /// Lifecycle hooks are empty, so start, sleep and resume do nothing here.
        /// </summary>
        protected override void OnStart ()
        {
        }

        protected override void OnSleep ()
        {
        }

        protected override void OnResume ()
        {
        }
    }
}
