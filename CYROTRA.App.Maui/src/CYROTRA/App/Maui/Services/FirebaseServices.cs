/*
 * Sets up Firebase for the MAUI app. Each time an Android activity is created, it initializes the
 * native Firebase app if none exists, then the cross-platform plugin with fixed settings, and
 * turns on Crashlytics collection. The messaging event handlers are attached once, while the
 * builder is configured, and the auth plugin's current instance is registered as a singleton. On a
 * token change, the new token is compared with the one in secure storage and is reported and saved
 * only when they differ.
 */
using Android.App;
using Android.Content;
using Android.OS;
using CYROTRA.App.Core.Application.Services.Interfaces;
using CommunityToolkit.Mvvm.DependencyInjection;
using Firebase;
using Microsoft.Maui.LifecycleEvents;
using Plugin.Firebase.Auth;
using Plugin.Firebase.Bundled.Platforms.Android;
using Plugin.Firebase.Bundled.Shared;
using Plugin.Firebase.CloudMessaging;
using Plugin.Firebase.CloudMessaging.EventArgs;
using Plugin.Firebase.Crashlytics;
using PrefKeys = CYROTRA.App.Core.DTOs.PrefKeys;

namespace CYROTRA.App.Maui.Services;

public static class FirebaseServices
{
    public static MauiAppBuilder RegisterFirebaseServices(this MauiAppBuilder builder)
    {
        builder.ConfigureLifecycleEvents(events =>
        {
            events.AddAndroid(android => android.OnCreate((activity, _) =>
            {
                // OnCreate runs for every activity creation, so this check keeps the native app
                // from being initialized a second time.
                if (FirebaseApp.Instance == null)
                    FirebaseApp.InitializeApp(activity);

                CrossFirebase.Initialize(activity, CreateCrossFirebaseSettings());
                CrossFirebaseCrashlytics.Current.SetCrashlyticsCollectionEnabled(true);
            }));
        });

        CrossFirebaseCloudMessaging.Current.TokenChanged += Current_TokenChanged;
        CrossFirebaseCloudMessaging.Current.NotificationReceived += Current_NotificationReceived;
        CrossFirebaseCloudMessaging.Current.NotificationTapped += Current_NotificationTapped;

        builder.Services.AddSingleton<IFirebaseAuth>(_ => CrossFirebaseAuth.Current);

        return builder;
    }

    private static CrossFirebaseSettings CreateCrossFirebaseSettings()
    {
        return new CrossFirebaseSettings(
            true,
            true,
            true,
            true,
            false,
            false,
            false,
            false,
            false,
            null
        );
    }

    private static async void Current_NotificationTapped(object sender, FCMNotificationTappedEventArgs e)
    {
    }

    /// <summary>
    /// Resolved from Ioc.Default when the class is initialized, so IUserBusiness must already be
    /// registered there before any member of this class is first used.
    /// </summary>
    private static readonly IUserBusiness _userBusiness = Ioc.Default.GetRequiredService<IUserBusiness>();

    private static void Current_NotificationReceived(object sender, FCMNotificationReceivedEventArgs e)
    {
        var notification = e.Notification;

        var data = notification.Data;
    }

    private static async void Current_TokenChanged(object sender, FCMTokenChangedEventArgs e)
    {
        var newToken = e.Token;

        // A missing stored token becomes an empty string, so the first token always counts as
        // changed and is reported with an empty old token.
        var storedToken = await SecureStorage.Default.GetAsync(PrefKeys.FCM_TOKEN) ?? string.Empty;

        // Every platform other than Android is reported as "iOS".
        string os = DeviceInfo.Current.Platform == DevicePlatform.Android ? "Android" : "iOS";

        if (newToken != storedToken)
        {
            try
            {
                // Storage is written only after this call succeeds. If it throws, nothing is
                // saved, so the next change is still compared against the last token that was
                // reported.
                await _userBusiness.UpdateToken(os, storedToken, newToken);
                await SecureStorage.Default.SetAsync(PrefKeys.FCM_TOKEN, newToken);
                await SecureStorage.Default.SetAsync(PrefKeys.FCM_OLD_TOKEN, storedToken);
            }
            catch
            {
                Console.WriteLine("Error actualizando el token FCM");
            }

            Console.WriteLine("Token FCM: " + e.Token);
        }
    }
}
