// The phone stand-in's platform: Xamarin.Forms' platform services, timers and a single UI thread, without Android.
using System.Collections.Concurrent;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneStandIn;

// Single "UI thread": a queue drained by Run/RunFor; also the SynchronizationContext so awaits come back here.
public sealed class MainLoop : SynchronizationContext
{
    readonly BlockingCollection<Action> _q = new();
    public Thread Thread { get; private set; } = Thread.CurrentThread;
    public void Attach() { Thread = Thread.CurrentThread; SetSynchronizationContext(this); }
    public override void Post(SendOrPostCallback d, object s) => _q.Add(() => d(s));
    public override void Send(SendOrPostCallback d, object s) { if (Thread.CurrentThread == Thread) d(s); else Device.InvokeOnMainThreadAsync(() => d(s)).Wait(); }
    public void Post(Action a) => _q.Add(a);
    public void RunUntilIdle() { while (_q.TryTake(out var a)) a(); }                // drain what is queued now
    public void RunFor(int ms) { var end = Environment.TickCount64 + ms;                // pump, waiting for timers / I/O
        for (long left; (left = end - Environment.TickCount64) > 0;) if (_q.TryTake(out var a, (int)left)) a(); }
    public bool RunUntil(Func<bool> cond, int timeoutMs = 5000) { var end = Environment.TickCount64 + timeoutMs;
        while (!cond()) { var left = end - Environment.TickCount64; if (left <= 0) return false; if (_q.TryTake(out var a, (int)Math.Min(left, 50))) a(); } return true; }
}

public sealed class HostPlatform : IPlatformServices
{
    public static readonly MainLoop Loop = new();
    public static void Init()
    {
        Loop.Attach();
        ThreadPool.SetMinThreads(8, 8);   // timers fire on pool threads; a blocked test runner on 2 cores delays them ~0.5 s
        Device.PlatformServices = new HostPlatform();
        Device.Info = new HostDeviceInfo();
        Device.SetIdiom(TargetIdiom.Phone);
        Device.SetFlags(Array.Empty<string>());
        DependencyService.Register<ISystemResourcesProvider, HostResources>();
    }
    public bool IsInvokeRequired => Thread.CurrentThread != Loop.Thread;
    public string RuntimePlatform => Device.Android;
    /// <summary>
    /// The theme is always Light here; on Android it follows the system's dark-mode setting.
    /// </summary>
    public OSAppTheme RequestedTheme => OSAppTheme.Light;
    public void BeginInvokeOnMainThread(Action action) => Loop.Post(action);
    public Ticker CreateTicker() => new HostTicker();
    public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
    public string GetHash(string input) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));
    public string GetMD5Hash(string input) => GetHash(input);
    public double GetNamedSize(NamedSize size, Type t, bool old) => size switch {
        NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Body => 16,
        NamedSize.Caption => 12, NamedSize.Header => 14, NamedSize.Subtitle => 16, NamedSize.Title => 24, _ => 14 };
    public Color GetNamedColor(string name) => Color.Default;
    public Task<Stream> GetStreamAsync(Uri uri, CancellationToken ct) => new HttpClient().GetStreamAsync(uri, ct);
    public IIsolatedStorageFile GetUserStoreForApplication() => new HostStore();   // UriImageSource's cctor needs it
    /// <summary>
    /// This only logs the URI; on Android it starts an activity that opens it.
    /// </summary>
    public void OpenUriAction(Uri uri) => Console.WriteLine($"[open-uri] {uri}");
    static readonly HashSet<Timer> Timers = new();   // root them: an unreferenced Timer is collected and never fires
    public void StartTimer(TimeSpan interval, Func<bool> callback)
    {
        Timer t = null;
        t = new Timer(_ => Loop.Post(() => { if (callback()) t.Change(interval, Timeout.InfiniteTimeSpan); else lock (Timers) { Timers.Remove(t); t.Dispose(); } }));
        lock (Timers) Timers.Add(t);
        t.Change(interval, Timeout.InfiniteTimeSpan);
    }
    public void QuitApplication() => Console.WriteLine("[quit]");
    // crude text metrics so layouts get non-zero sizes: 8px per char, 40px rows
    public SizeRequest GetNativeSize(VisualElement v, double w, double h)
    {
        var text = v switch { Label l => l.Text, Button b => b.Text, Entry e => e.Text ?? e.Placeholder, _ => null } ?? "";
        var width = Math.Min(double.IsInfinity(w) ? 1e6 : w, Math.Max(40, text.Length * 8 + 16));
        return new SizeRequest(new Size(width, 40));
    }
}

sealed class HostDeviceInfo : DeviceInfo
{
    /// <summary>
    /// The screen is fixed at 1080x1920 pixels with a scale of 3; on a phone these values come from
    /// its display.
    /// </summary>
    public override Size PixelScreenSize => new(1080, 1920);
    public override Size ScaledScreenSize => new(360, 640);
    public override double ScalingFactor => 3;
}

sealed class HostResources : ISystemResourcesProvider
{
    public IResourceDictionary GetSystemResources() => new ResourceDictionary();
}

sealed class HostTicker : Ticker   // drives animations at ~60 fps through the main loop
{
    Timer _t;
    protected override void EnableTimer() => _t = new Timer(_ => HostPlatform.Loop.Post(() => SendSignals()), null, 0, 16);
    protected override void DisableTimer() { _t?.Dispose(); _t = null; }
}

sealed class HostStore : IIsolatedStorageFile   // "isolated storage" = a folder beside the host binary
{
    static readonly string Root = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "isolated-store")).FullName;
    static string P(string p) => Path.Combine(Root, p);
    public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(P(path)));
    public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
    public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
    public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(P(path)));
    public Task<Stream> OpenFileAsync(string path, FileMode m, FileAccess a) => Task.FromResult<Stream>(File.Open(P(path), m, a));
    public Task<Stream> OpenFileAsync(string path, FileMode m, FileAccess a, FileShare s) => Task.FromResult<Stream>(File.Open(P(path), m, a, s));
}
