using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElderlyInfirmRota
{
    public partial class App : Application
    {
        public App()
        {
            // Loads the XAML-declared application resources, so it must run before any page looks
            // them up.
            InitializeComponent();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
