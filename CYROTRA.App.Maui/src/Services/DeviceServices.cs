using CYROTRA.App.Maui.ViewModel.MauiInterfaces;
using Microsoft.Extensions.Logging;

namespace CYROTRA.App.Maui.Services;

public sealed class ConnectivityService : IConnectivityService
{
    public bool CheckConnection() => Connectivity.Current.NetworkAccess == NetworkAccess.Internet;
}

public sealed class CrashService(ILogger<CrashService> logger) : ICrashService
{
    public void CrashReport(Exception exception) => logger.LogError(exception, "{Message}", exception.Message);

    public void Report(string message) => logger.LogWarning("{Message}", message);
}

/// <summary>
/// Writes the file to the app's cache folder and opens it with the app the phone has for it.
/// </summary>
public sealed class ArchiveServices : IArchiveServices
{
    public async Task OpenArchiveAsync(byte[] pdfBytes, string fileName)
    {
        var path = Path.Combine(FileSystem.CacheDirectory, fileName);
        await File.WriteAllBytesAsync(path, pdfBytes);
        await Launcher.Default.OpenAsync(new OpenFileRequest(fileName, new ReadOnlyFile(path)));
    }
}

/// <summary>
/// An id for this installation, made once and kept in secure storage.
/// </summary>
public sealed class GetDeviceInfo : IGetDeviceInfo
{
    private const string DeviceIdKey = "DeviceId";

    public string GetDeviceId()
    {
        var id = SecureStorage.Default.GetAsync(DeviceIdKey).GetAwaiter().GetResult();
        if (string.IsNullOrEmpty(id))
        {
            id = Guid.NewGuid().ToString("N");
            SecureStorage.Default.SetAsync(DeviceIdKey, id).GetAwaiter().GetResult();
        }
        return id;
    }
}

public sealed class GetVersionApp : IGetVersionApp
{
    public string GetVersion() => AppInfo.Current.VersionString;
}

public sealed class PhoneService : IPhoneService
{
    public Task<bool> OpenPhone(string phoneNumber)
    {
        if (!PhoneDialer.Default.IsSupported)
            return Task.FromResult(false);

        PhoneDialer.Default.Open(phoneNumber);
        return Task.FromResult(true);
    }
}

public sealed class PermissionService : IPermissionService
{
    public Task<bool> CheckCameraPermission() => Check<Permissions.Camera>();
    public Task<bool> RequestCameraPermission() => Request<Permissions.Camera>();
    public Task<bool> CheckLocationPermission() => Check<Permissions.LocationWhenInUse>();
    public Task<bool> RequestLocationPermission() => Request<Permissions.LocationWhenInUse>();
    public Task<bool> CheckReadPhonestatePermission() => Check<Permissions.Phone>();
    public Task<bool> RequestReadPhonestatePermission() => Request<Permissions.Phone>();

    private static Task<bool> Check<T>() where T : Permissions.BasePermission, new() =>
        Granted(Permissions.CheckStatusAsync<T>);

    internal static Task<bool> Request<T>() where T : Permissions.BasePermission, new() =>
        Granted(Permissions.RequestAsync<T>);

    /// <summary>
    /// A platform without runtime permissions (MAUI's Permissions are not implemented there) lets
    /// the app do what it asks.
    /// </summary>
    private static async Task<bool> Granted(Func<Task<PermissionStatus>> status)
    {
        try
        {
            return await status() == PermissionStatus.Granted;
        }
        catch (NotImplementedException)
        {
            return true;
        }
    }
}

public sealed class NotificationLocalService : INotificationLocalService
{
    /// <summary>
    /// Nothing in the app shows a local notification yet; notifications arrive as push messages.
    /// </summary>
    public void ShowNotification()
    {
    }

    public async Task RequestPermission()
    {
        await PermissionService.Request<Permissions.PostNotifications>();
    }
}
