/*
 * Hosts the Xamarin.Forms app in one macOS window and handles its appearance menu. The constructor
 * first copies the bundled data, stylesheet and template files into a folder under the user's
 * Library. It then builds the window and applies the theme saved in preferences.
 * DidFinishLaunching later initialises Forms and loads App into that window. The appearance action
 * and menu validation share the window and App.Current.UserAppTheme, so a theme picked from the
 * menu is applied, ticked and saved for the next launch.
 */
using System;
using System.IO;
using System.Reflection;

using AppKit;
using CoreGraphics;
using Foundation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.MacOS;

namespace ElderlyInfirmRota.MacOS
{
    [Register("AppDelegate")]
    public class AppDelegate : FormsApplicationDelegate
    {
        NSWindow window;

        public AppDelegate()
        {
            InstallApplicationFiles();

            // Setup the MainWindow
            var styleMask = NSWindowStyle.Closable | NSWindowStyle.Miniaturizable | NSWindowStyle.Resizable | NSWindowStyle.Titled;
            // The window opens at 1024 by 768, and MinSize reuses that size, so the window can
            // grow but never shrink below it.
            var rect = new CGRect(200, 1000, 1024, 768);
            window = new NSWindow(rect, styleMask, NSBackingStore.Buffered, false);
            // The title is read from the bundle's CFBundleDisplayName entry.
            window.Title = NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleDisplayName").ToString();
            window.TitleVisibility = NSWindowTitleVisibility.Visible;
            window.MinSize = rect.Size;
            // With an autosave name, AppKit saves the window frame and restores it later, so the
            // rect above only applies until a frame has been saved.
            window.FrameAutosaveName = "ElderlyAndInfirmRota";
            window.TabbingMode = NSWindowTabbingMode.Disallowed;

            // Get the theme and apply it to the window
            var theme = (OSAppTheme)Xamarin.Essentials.Preferences.Get(Defaults.PrefAppTheme, (int)OSAppTheme.Unspecified);

            // The theme is stored as an int and is Unspecified when nothing has been saved. A null
            // appearance lets the window follow the system setting.
            if (theme == OSAppTheme.Dark)
                window.Appearance = NSAppearance.GetAppearance(NSAppearance.NameDarkAqua);
            else if (theme == OSAppTheme.Light)
                window.Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);
            else
                window.Appearance = null;
        }

        public override NSWindow MainWindow => window;

        public override void DidFinishLaunching(NSNotification notification)
        {
            Forms.Init();
            LoadApplication(new App());

            base.DidFinishLaunching(notification);
        }

        /// <summary>
        /// Converts the entry assembly's CodeBase URI to a local file path and returns the folder
        /// that holds it.
        /// </summary>
        static public string GetExecutingDirectoryName()
        {
            var location = new Uri(Assembly.GetEntryAssembly().GetName().CodeBase);
            return new FileInfo(location.LocalPath).Directory.FullName;
        }

        void InstallApplicationFiles()
        {
            // Get the Library path
            var libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Personal resolves to the home folder, so files go to Library/AppDirectoryName, with
            // a styles subfolder inside it.
            libraryPath = Path.Combine(libraryPath, "Library");
            string appDataPath = Path.Combine(libraryPath, Defaults.AppDirectoryName);
            if (!Directory.Exists(appDataPath))
                Directory.CreateDirectory(appDataPath);
            string appStylesPath = Path.Combine(appDataPath, Defaults.StylesDirectoryName);
            if (!Directory.Exists(appStylesPath))
                Directory.CreateDirectory(appStylesPath);

            // Install all our required files
            InstallFile(appDataPath, Defaults.ElderlyInfirmDatabaseFileName, Defaults.ElderlyInfirmDatabaseFileTitle, "xml", false);
            InstallFile(appStylesPath, Defaults.ElderlyInfirmStylesheetFileName, Defaults.ElderlyInfirmStylesheetFileTitle, "css");
            InstallFile(appStylesPath, Defaults.ElderlyInfirmTemplateFileName, Defaults.ElderlyInfirmTemplateFileTitle, "xsl");
        }

        /// <summary>
        /// Copies the bundle resource named fileTitle.fileType to targetPath/fileName.
        /// </summary>
        void InstallFile(string targetPath, string fileName, string fileTitle, string fileType, bool overwriteFile = true)
        {
            var targetFilePath = Path.Combine(targetPath, fileName);
            var bundleFilePath = NSBundle.MainBundle.PathForResource(fileTitle, fileType);

            bool copyFile = false;
            // A copy happens when the target is missing, or when overwriting is allowed and the
            // two last-write times differ in either direction, for example when the bundled file
            // is newer or older than the installed one.
            if (!File.Exists(targetFilePath))
            {
                copyFile = true;
            }
            else if (overwriteFile)
            {
                var targetWriteTime = File.GetLastWriteTime(targetFilePath);
                var bundleWriteTime = File.GetLastWriteTime(bundleFilePath);
                if (targetWriteTime != bundleWriteTime)
                {
                    copyFile = true;
                }
            }
            if (copyFile)
            {
                // The overwrite flag is needed because in the timestamp case the target already
                // exists.
                File.Copy(bundleFilePath, targetFilePath, true);
            }
        }

        [Action("appearanceChanged:")]
        public void appearanceChanged(NSObject sender)
        {
            NSMenuItem item = (NSMenuItem)sender;

            // Should always be a NSMenuItem
            if (item == null)
                return;

            // Any tag other than Light or Dark, including the Auto item, leaves appearance null
            // and theme Unspecified, which returns the window to the system appearance.
            NSAppearance appearance = null;
            OSAppTheme theme = OSAppTheme.Unspecified;
            switch((long)item.Tag)
            {
                case Defaults.TagMenuItemAppearanceLight:
                    // Light
                    appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);
                    theme = OSAppTheme.Light;
                    break;

                case Defaults.TagMenuItemAppearanceDark:
                    // Dark
                    appearance = NSAppearance.GetAppearance(NSAppearance.NameDarkAqua);
                    theme = OSAppTheme.Dark;
                    break;
            }

            // Apply the theme and save it for the next launch
            window.Appearance = appearance;
            // validateMenuItem reads UserAppTheme back to decide which item gets the check mark.
            Xamarin.Forms.Application.Current.UserAppTheme = theme;
            Xamarin.Essentials.Preferences.Set(Defaults.PrefAppTheme, (int)theme);
        }

        /// <summary>
        /// AppKit calls this before it shows a menu item aimed at this delegate. It ticks whichever
        /// of the three appearance items matches UserAppTheme and leaves the state of other items
        /// alone. Returning true keeps every item enabled.
        /// </summary>
        [Export("validateMenuItem:")]
        public bool validateMenuItem(NSMenuItem menuItem)
        {
            switch ((long)menuItem.Tag)
            {
                case Defaults.TagMenuItemAppearanceAuto:
                    if (App.Current.UserAppTheme == OSAppTheme.Unspecified)
                        menuItem.State = NSCellStateValue.On;
                    else
                        menuItem.State = NSCellStateValue.Off;
                    break;

                case Defaults.TagMenuItemAppearanceLight:
                    if (App.Current.UserAppTheme == OSAppTheme.Light)
                        menuItem.State = NSCellStateValue.On;
                    else
                        menuItem.State = NSCellStateValue.Off;
                    break;
                case Defaults.TagMenuItemAppearanceDark:
                    if (App.Current.UserAppTheme == OSAppTheme.Dark)
                        menuItem.State = NSCellStateValue.On;
                    else
                        menuItem.State = NSCellStateValue.Off;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Returning true quits the app when its only window closes.
        /// </summary>
        public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
        {
            return true;
        }
    }
}
