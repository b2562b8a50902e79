// Plain stand-in for the AppKit members of Xamarin.Mac that the macOS head calls. Nothing is drawn:
// a window only keeps its settings, and NSApplication.Main sends DidFinishLaunching to the
// delegate and returns instead of running an event loop.
using System;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSApplication : NSObject
    {
        public static NSApplication SharedApplication { get; private set; }

        public NSApplicationDelegate Delegate { get; set; }

        public static void Init()
        {
            SharedApplication = new NSApplication();
        }

        /// <summary>
        /// Finishes launching through the delegate.
        /// </summary>
        public static void Main(string[] args)
        {
            SharedApplication.Delegate.DidFinishLaunching(new NSNotification());
        }
    }

    public class NSApplicationDelegate : NSObject
    {
        public virtual void DidFinishLaunching(NSNotification notification)
        {
        }

        public virtual bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
        {
            return false;
        }
    }

    [Flags]
    public enum NSWindowStyle
    {
        Borderless = 0,
        Titled = 1,
        Closable = 2,
        Miniaturizable = 4,
        Resizable = 8,
    }

    public enum NSBackingStore
    {
        Retained,
        Nonretained,
        Buffered,
    }

    public enum NSWindowTitleVisibility
    {
        Visible,
        Hidden,
    }

    public enum NSWindowTabbingMode
    {
        Automatic,
        Preferred,
        Disallowed,
    }

    public enum NSCellStateValue
    {
        Mixed = -1,
        Off = 0,
        On = 1,
    }

    public class NSAppearance : NSObject
    {
        public const string NameAqua = "NSAppearanceNameAqua";
        public const string NameDarkAqua = "NSAppearanceNameDarkAqua";

        NSAppearance(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static NSAppearance GetAppearance(string name)
        {
            return new NSAppearance(name);
        }
    }

    public class NSWindow : NSObject
    {
        /// <summary>
        /// The arguments are ignored and no window is made, unlike AppKit, whose constructor
        /// creates a window with that frame, style and backing store.
        /// </summary>
        public NSWindow(CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation)
        {
        }

        public string Title { get; set; }
        public NSWindowTitleVisibility TitleVisibility { get; set; }
        public CGSize MinSize { get; set; }
        public string FrameAutosaveName { get; set; }
        public NSWindowTabbingMode TabbingMode { get; set; }

        /// <summary>
        /// The window's appearance; null follows the system's.
        /// </summary>
        public NSAppearance Appearance { get; set; }
    }

    public class NSMenuItem : NSObject
    {
        public nint Tag { get; set; }
        public NSCellStateValue State { get; set; }
    }

    public class NSViewController : NSObject
    {
        /// <summary>
        /// The handle is ignored in this stub; in Xamarin.Mac this constructor wraps the native
        /// controller found at that handle.
        /// </summary>
        public NSViewController(nint handle)
        {
        }

        public virtual NSObject RepresentedObject { get; set; }

        public virtual void ViewDidLoad()
        {
        }
    }
}
