// Plain stand-in for the Forms.Init of Xamarin.Forms' macOS platform: it gives Xamarin.Forms the
// host's services (RuntimePlatform macOS, the main thread, timers, font sizes, system resources).
// It renders nothing.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init()
        {
            Device.PlatformServices = new MacPlatformServices();
            Device.SetIdiom(TargetIdiom.Desktop);
            DependencyService.Register<ISystemResourcesProvider, MacSystemResourcesProvider>();
        }

        class MacSystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class MacTicker : Ticker
        {
            Timer _timer;

            protected override void EnableTimer()
            {
                _timer = new Timer(_ => SendSignals(), null, 0, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        class MacPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            /// <summary>
            /// Always Light in this stub, whatever the system's appearance, which the macOS
            /// platform of Xamarin.Forms reads.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.macOS;

            /// <summary>
            /// Runs the action at once on the calling thread, where the macOS platform of
            /// Xamarin.Forms queues it on the main thread.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new MacTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
                }
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro:
                        return 9;
                    case NamedSize.Small:
                        return 11;
                    case NamedSize.Large:
                        return 18;
                    default:
                        return 13;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            /// <summary>
            /// Throws in this stub, where the macOS platform of Xamarin.Forms opens the address.
            /// </summary>
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();

            public void QuitApplication() => Environment.Exit(0);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (!callback())
                    {
                        timer.Dispose();
                    }
                }, null, interval, interval);
            }
        }
    }
}
