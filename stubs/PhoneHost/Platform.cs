// Stands in for the phone (the device and its platform): the Essentials and the named font sizes
// a phone's platform supplies, the alert service MAUI asks the platform for, and the minimal
// handlers that put the window and the shown pages on the "screen".
using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace PhoneHost;

internal static class Essentials
{
    /// <summary>Hands each implementation to its Essentials class the way a phone's platform does (internal SetDefault / SetCurrent).</summary>
    public static void Install(Action<string> print)
    {
        var cache = Directory.CreateTempSubdirectory("phone-cache-").FullName;
        Set(typeof(SecureStorage), "SetDefault", new MemorySecureStorage());
        Set(typeof(Connectivity), "SetCurrent", new InternetConnectivity());
        Set(typeof(DeviceInfo), "SetCurrent", new AndroidDevice());
        Set(typeof(AppInfo), "SetCurrent", new ThisApp());
        Set(typeof(FileSystem), "SetCurrent", new CacheFileSystem(cache));
        Set(typeof(PhoneDialer), "SetDefault", new Dialer(print));
        Set(typeof(Launcher), "SetDefault", new FileLauncher(print));
        DependencyService.Register<IFontNamedSizeService, NamedFontSizes>();
    }

    private static void Set(Type essentials, string method, object implementation) =>
        essentials.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, [implementation]);

    private sealed class MemorySecureStorage : ISecureStorage
    {
        private readonly Dictionary<string, string> _values = new();
        public Task<string?> GetAsync(string key) { lock (_values) return Task.FromResult(_values.GetValueOrDefault(key)); }
        public Task SetAsync(string key, string value) { lock (_values) _values[key] = value; return Task.CompletedTask; }
        public bool Remove(string key) { lock (_values) return _values.Remove(key); }
        public void RemoveAll() { lock (_values) _values.Clear(); }
    }

    private sealed class InternetConnectivity : IConnectivity
    {
        public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.WiFi];
        public NetworkAccess NetworkAccess => NetworkAccess.Internet;
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    }

    private sealed class AndroidDevice : IDeviceInfo
    {
        public string Model => "Teléfono de prueba";
        public string Manufacturer => "Genérico";
        public string Name => "phone";
        public string VersionString => "14";
        public Version Version => new(14, 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
    }

    private sealed class ThisApp : IAppInfo
    {
        public string PackageName => "com.cyrotra.app";
        public string Name => "CYROTRA";
        public string VersionString => "1.0.0";
        public Version Version => new(1, 0, 0);
        public string BuildString => "1";
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
        public void ShowSettingsUI() { }
    }

    private sealed class CacheFileSystem(string cache) : IFileSystem
    {
        public string CacheDirectory => cache;
        public string AppDataDirectory => cache;
        public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new FileNotFoundException(filename);
        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(false);
    }

    /// <summary>The sizes in points a phone gives the named font sizes (FontSize="Large" in XAML).</summary>
    private sealed class NamedFontSizes : IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Caption => 12,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Title => 24,
            NamedSize.Body or NamedSize.Subtitle => 16,
            _ => 14,
        };
    }

    private sealed class Dialer(Action<string> print) : IPhoneDialer
    {
        public bool IsSupported => true;
        public void Open(string number) => print($"[teléfono] marcador abierto con el número {number}");
    }

    private sealed class FileLauncher(Action<string> print) : ILauncher
    {
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
        public Task<bool> OpenAsync(Uri uri) { print($"[teléfono] abre {uri}"); return Task.FromResult(true); }
        public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
        public Task<bool> OpenAsync(OpenFileRequest request)
        {
            print($"[teléfono] abre el archivo {request.File.FullPath} ({new FileInfo(request.File.FullPath).Length} bytes)");
            return Task.FromResult(true);
        }
    }
}

/// <summary>
/// The platform's side of DisplayAlert: MAUI asks the window's services for its internal
/// IAlertManagerSubscription; this proxy answers it and keeps the alert open until the person answers.
/// </summary>
internal class AlertSubscription : DispatchProxy
{
    internal static readonly Type Interface = typeof(Page).Assembly.GetType("Microsoft.Maui.Controls.Platform.IAlertManagerSubscription", true);

    private Action<AlertArguments> _show;

    internal static object Create(Action<AlertArguments> show)
    {
        var proxy = (AlertSubscription)Create(Interface, typeof(AlertSubscription));
        proxy._show = show;
        return proxy;
    }

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        if (method!.Name == "OnAlertRequested")
            _show((AlertArguments)args![1]!);
        return null;
    }
}

/// <summary>The window's services: the platform's alert subscription, everything else from the app.</summary>
internal sealed class PhoneServices(IServiceProvider app, object alerts) : IServiceProvider
{
    public object GetService(Type type) => type == AlertSubscription.Interface ? alerts : app.GetService(type);
}

/// <summary>A window on the screen: having a handler is what makes MAUI treat it as shown.</summary>
internal sealed class WindowHandler() : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, WindowHandler>())
{
    protected override object CreatePlatformElement() => new();
}

/// <summary>A page on the screen; with it MAUI delivers the page's alerts to the platform.</summary>
internal sealed class PageHandler() : ViewHandler<IView, object>(new PropertyMapper<IView, PageHandler>())
{
    protected override object CreatePlatformView() => new();
}
