// Stands in for the Xamarin.Forms platform of a phone (Forms.Init on Android/iOS): the UI thread as a message loop,
// timers, named sizes and the device values Forms asks for, without any native view.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CALLAREL.Host
{
    /// <summary>
    /// The UI thread: runs what is posted to it, one at a time, on the thread that called Run.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private Thread _thread;

        public bool IsMainThread => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        public void Post(Action action)
        {
            if (!_queue.IsAddingCompleted)
                _queue.Add(action);
        }

        public void Quit() => _queue.CompleteAdding();

        /// <summary>
        /// Runs posted actions until Quit; idle runs whenever the queue has run empty, and at least every
        /// 250 ms while posts keep coming (an animation's ticker posts every 16 ms).
        /// </summary>
        public void Run(Action idle)
        {
            _thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            var lastIdle = Environment.TickCount64;
            while (!_queue.IsCompleted)
            {
                if (!_queue.TryTake(out var action, 50))
                {
                    idle();
                    if (!_queue.TryTake(out action, Timeout.Infinite))
                        break;
                    lastIdle = Environment.TickCount64;
                }
                else if (Environment.TickCount64 - lastIdle >= 250)
                {
                    idle();
                    lastIdle = Environment.TickCount64;
                }

                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"[Unhandled] {e}");
                }
            }
        }
    }

    public sealed class HeadlessPlatformServices : IPlatformServices
    {
        private readonly MainLoop _loop;

        public HeadlessPlatformServices(MainLoop loop)
        {
            _loop = loop;
        }

        public bool IsInvokeRequired => !_loop.IsMainThread;

        /// <summary>
        /// Always the light theme; a phone reports the theme its system is set to.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Always reports Android, so the app's platform-specific values always take their Android
        /// branch.
        /// </summary>
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _loop.Post(action);

        public Ticker CreateTicker() => new LoopTicker(_loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small:
                case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Subtitle: return 18;
                case NamedSize.Title: return 22;
                case NamedSize.Header: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Reads the body whatever the response's status; Forms' Android platform gives null when
        /// the request does not succeed.
        /// </summary>
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken);
                return new MemoryStream(await response.Content.ReadAsByteArrayAsync(cancellationToken));
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(Xamarin.Essentials.DataFolder.Get("isolated"));

        /// <summary>
        /// Only prints the address; a phone would hand it to an app that opens it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[Open] {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _loop.Post(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => _loop.Quit();

        /// <summary>
        /// Every view measures zero by zero, since there is no native view to measure; on a phone
        /// the renderer's native view gives the size.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>
    /// The application's isolated storage (Forms caches downloaded images in it): a folder in the data folder.
    /// </summary>
    public sealed class FolderStorage : IIsolatedStorageFile
    {
        private readonly string _root;

        public FolderStorage(string root)
        {
            _root = root;
        }

        private string Full(string path) => Path.Combine(_root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    public sealed class LoopTicker : Ticker
    {
        private readonly MainLoop _loop;
        private Timer _timer;

        public LoopTicker(MainLoop loop)
        {
            _loop = loop;
        }

        /// <summary>
        /// A plain 16 ms timer that posts to the loop takes the place of the phone's frame
        /// callbacks.
        /// </summary>
        protected override void EnableTimer() => _timer = new Timer(_ => _loop.Post(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer() => _timer?.Dispose();
    }

    public sealed class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    public sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public static class HeadlessForms
    {
        public static void Init(MainLoop loop)
        {
            Device.PlatformServices = new HeadlessPlatformServices(loop);
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }
    }
}
