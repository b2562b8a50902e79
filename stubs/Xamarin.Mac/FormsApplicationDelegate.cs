// Plain stand-in for the application delegate of Xamarin.Forms' macOS platform. It does the host's
// part of showing the main page without drawing it: the application becomes current, its main page
// is enabled for the platform (so alerts reach Xamarin.Forms' alert message), the application is
// started and the page appears; the window's title is written to the console.
using System;
using AppKit;
using Foundation;

namespace Xamarin.Forms.Platform.MacOS
{
    public abstract class FormsApplicationDelegate : NSApplicationDelegate
    {
        Application _application;

        public abstract NSWindow MainWindow { get; }

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
        }

        public override void DidFinishLaunching(NSNotification notification)
        {
            Console.WriteLine(MainWindow.Title);
            _application.SendStart();
            _application.MainPage.IsPlatformEnabled = true;
            _application.MainPage.SendAppearing();
        }
    }
}
