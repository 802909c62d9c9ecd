using System.Reflection;
using CommunityToolkit.Maui;
using CommunityToolkit.Mvvm.DependencyInjection;
using CYROTRA.App.Core.Application.Services.Implementation;
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.Domain.DataInterfaces;
using CYROTRA.App.Core.Infrastructure.Data;
using CYROTRA.App.Core.Shared.SesionManager;
using CYROTRA.App.Maui.Services;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.MauiInterfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace CYROTRA.App.Maui;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
        builder.UseMauiCommunityToolkit();
#if ANDROID
        builder.RegisterFirebaseServices();
#endif
        using var settings = Assembly.GetExecutingAssembly().GetManifestResourceStream("CYROTRA.App.Maui.appsettings.json")!;
        builder.Configuration.AddJsonStream(settings);
        builder.Logging.AddConsole();

        builder.Services.AddSingleton<IApiClient, ApiClient>();
        builder.Services.AddSingleton<IUserBusiness, UserBusiness>();
        builder.Services.AddSingleton<IAccountBusiness, AccountBusiness>();
        builder.Services.AddSingleton<IBalanceBusiness, BalanceBusiness>();
        builder.Services.AddSingleton<ICardBusiness, CardBusiness>();
        builder.Services.AddSingleton<IPaymentBusiness, PaymentBusiness>();
        builder.Services.AddSingleton<IInvoiceBusiness, InvoiceBusiness>();
        builder.Services.AddSingleton<IGroupBusiness, GroupBusiness>();
        builder.Services.AddSingleton<IFailureBusiness, FailureBusiness>();
        builder.Services.AddSingleton<IServiceBusiness, ServiceBusiness>();
        builder.Services.AddSingleton<ISessionTimer, SessionTimer>();
        builder.Services.AddSingleton<ISessionManager, SessionManager>();

        builder.Services.AddSingleton<INavigationService, NavigationService>();
        builder.Services.AddSingleton<IMessageService, MessageService>();
        builder.Services.AddSingleton<IConnectivityService, ConnectivityService>();
        builder.Services.AddSingleton<ICrashService, CrashService>();
        builder.Services.AddSingleton<IArchiveServices, ArchiveServices>();
        builder.Services.AddSingleton<IGetDeviceInfo, GetDeviceInfo>();
        builder.Services.AddSingleton<IGetVersionApp, GetVersionApp>();
        builder.Services.AddSingleton<IPhoneService, PhoneService>();
        builder.Services.AddSingleton<IPermissionService, PermissionService>();
        builder.Services.AddSingleton<INotificationLocalService, NotificationLocalService>();

        foreach (var viewModel in typeof(BaseViewModel).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseViewModel)) && !t.IsAbstract))
            builder.Services.AddTransient(viewModel);
        foreach (var page in AppShell.Pages.Values)
            builder.Services.AddTransient(page.Page);

        var app = builder.Build();
        Ioc.Default.ConfigureServices(app.Services);
        return app;
    }
}
