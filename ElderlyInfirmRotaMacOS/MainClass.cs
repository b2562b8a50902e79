/*
 * Starts the app by initialising AppKit, setting AppDelegate as the delegate, then entering the
 * Cocoa run loop.
 */
using AppKit;

namespace ElderlyInfirmRota.MacOS
{
    static class MainClass
    {
        static void Main(string[] args)
        {
            NSApplication.Init();
            NSApplication.SharedApplication.Delegate = new AppDelegate();
            NSApplication.Main(args);
        }
    }
}
