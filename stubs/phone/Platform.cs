// Phone stand-in: the one UI thread, its timers, and the Xamarin.Forms platform services.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CaldeNo.Phone
{
    /// <summary>
    /// Runs posted work one item at a time on its own thread; awaits made there come back to it.
    /// </summary>
    public class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int pending;
        int timers;

        public UiThread(Action<Exception> onError, Action afterWork)
        {
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var work in queue.GetConsumingEnumerable())
                {
                    try { work(); }
                    catch (Exception e) { onError(e); }
                    finally { Interlocked.Decrement(ref pending); }
                    if (queue.Count == 0)
                        try { afterWork(); } catch (Exception e) { onError(e); }
                }
            }) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>No queued or running work and no pending timer.</summary>
        public bool IsQuiet => Volatile.Read(ref pending) == 0 && Volatile.Read(ref timers) == 0;

        /// <summary>Queues the work; once the phone is off, work is dropped.</summary>
        public void Enqueue(Action work)
        {
            Interlocked.Increment(ref pending);
            try { queue.Add(work); }
            catch (InvalidOperationException) { Interlocked.Decrement(ref pending); }
        }

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });

        /// <summary>Runs on the UI thread and waits for the result.</summary>
        public T Invoke<T>(Func<T> work)
        {
            if (IsCurrent) return work();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Enqueue(() =>
            {
                try { done.SetResult(work()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Interlocked.Increment(ref timers);
            Timer timer = null;
            timer = new Timer(_ => Enqueue(() =>
            {
                var again = false;
                try { again = callback(); }
                finally
                {
                    if (again) timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else { timer.Dispose(); Interlocked.Decrement(ref timers); }
                }
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void Stop() => queue.CompleteAdding();
    }

    class PlatformServices : IPlatformServices
    {
        readonly UiThread ui;
        readonly Action<string> deviceLine;
        readonly Action quit;

        public PlatformServices(UiThread ui, string platform, Action<string> deviceLine, Action quit)
        {
            this.ui = ui;
            this.deviceLine = deviceLine;
            this.quit = quit;
            RuntimePlatform = platform;
        }

        public bool IsInvokeRequired => !ui.IsCurrent;

        public string RuntimePlatform { get; }

        /// <summary>
        /// Always Light here, while Xamarin.Forms reports the device's own light or dark setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => ui.Enqueue(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => ui.StartTimer(interval, callback);

        public Ticker CreateTicker() => new PhoneTicker(ui);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size == NamedSize.Large ? 18 : size == NamedSize.Small || size == NamedSize.Micro ? 12 : 14;

        /// <summary>
        /// Every name gives Color.Default here, while the platforms look up their named system
        /// colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            new HttpClient().GetStreamAsync(uri, cancellationToken);

        /// <summary>
        /// Throws here, where the platforms return a store kept in the app's own folder.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// Only writes a device line, where the platforms hand the address to the browser or the
        /// app that handles it.
        /// </summary>
        public void OpenUriAction(Uri uri) => deviceLine("browser: " + uri);

        public void QuitApplication() => quit();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? "";
            // Width is 8 per character, capped by the constraint, and height a fixed 20; no text
            // is measured as the platform renderers do.
            return new SizeRequest(new Size(Math.Min(text.Length * 8, double.IsInfinity(widthConstraint) ? 1e6 : widthConstraint), 20));
        }
    }

    class PhoneTicker : Ticker
    {
        readonly UiThread ui;
        Timer timer;

        public PhoneTicker(UiThread ui) => this.ui = ui;

        protected override void EnableTimer() =>
            timer = new Timer(_ => ui.Enqueue(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer() => timer?.Dispose();
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
