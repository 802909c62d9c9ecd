/*
 * Gives each view model type the Shell route and page type used to show it. Routes the flyout's
 * ShellContents do not already define are registered as global routes. After each navigation, the
 * flyout is shown or hidden by whether SessionInfo.Token is set. MauiProgram registers every page
 * type in Pages as a transient service, and NavigationService looks pages up in Pages by view
 * model type, so a view model left out of the table cannot be navigated to by type.
 */
using CYROTRA.App.Core.Shared.SesionManager;
using CYROTRA.App.Maui.ViewModel.Util;
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CYROTRA.App.Maui.Views;

namespace CYROTRA.App.Maui;

public partial class AppShell : Shell
{
    /// <summary>
    /// Every page by its view model, with its route. The routes of the flyout are its ShellContents.
    /// </summary>
    public static readonly Dictionary<Type, (string Route, Type Page)> Pages = new()
    {
        [typeof(HomeViewModel)] = (Routes.Home, typeof(HomePage)),
        [typeof(HomeLoguedViewModel)] = (Routes.HomeLoguedPage, typeof(HomeLoguedPage)),
        [typeof(ProfileViewModel)] = (Routes.Profile, typeof(ProfilePage)),
        [typeof(LoginViewModel)] = (Routes.Login, typeof(LoginPage)),
        [typeof(LogoutViewModel)] = (Routes.Logout, typeof(LogoutPage)),
        [typeof(RegisterNewUserViewModel)] = (Routes.RegisterUser, typeof(RegisterNewUserPage)),
        [typeof(CardAddViewModel)] = (Routes.AddCard, typeof(CardAddPage)),
        [typeof(CardManagerViewModel)] = (Routes.CardManager, typeof(CardManagerPage)),
        [typeof(RechargeViewModel)] = (Routes.Recharge, typeof(RechargePage)),
        [typeof(PaymentMethodViewModel)] = (Routes.PaymentMethod, typeof(PaymentMethodPage)),
        [typeof(ValidateDataViewModel)] = (Routes.ValidateData, typeof(ValidateDataPage)),
        [typeof(RequestServiceViewModel)] = (Routes.RequestService, typeof(RequestServicePage)),
        [typeof(ReportFailureViewModel)] = (Routes.ReportFailure, typeof(ReportFailurePage)),
        [typeof(PaymentHistoryViewModel)] = (Routes.PaymentHistory, typeof(PaymentHistoryPage)),
        [typeof(PaymentHistoryDetailViewModel)] = (Routes.PaymentHistoryDetail, typeof(PaymentHistoryDetailPage)),
        [typeof(ConsumerGraphViewModel)] = (Routes.ConsumerGraph, typeof(ConsumerGraphPage)),
        [typeof(ConsumerGraphDetailViewModel)] = (Routes.ConsumerGraphDetail, typeof(ConsumerGraphDetailPage)),
        [typeof(BalanceViewModel)] = (Routes.Balance, typeof(BalancePage)),
        [typeof(BalanceDetailViewModel)] = (Routes.BalanceDetail, typeof(BalanceDetailPage)),
        [typeof(UseAdvanceViewModel)] = (Routes.UseAdvance, typeof(UseAdvancePage)),
        [typeof(PayInvoicesViewModel)] = (Routes.PayInvoices, typeof(PayInvoicesPage)),
        [typeof(SelectContractViewModel)] = (Routes.SelectContract, typeof(SelectContractPage)),
        [typeof(InvoicesQueryViewModel)] = (Routes.InvoiceQuery, typeof(InvoiceQueryPage)),
        [typeof(InvoiceQueryDetailViewModel)] = (Routes.InvoiceQueryDetail, typeof(InvoiceQueryDetailPage)),
        [typeof(CostumerPageViewModel)] = (Routes.CustomerService, typeof(CustomerServicePage)),
        [typeof(PassChangeViewModel)] = (Routes.PassChange, typeof(PassChangePage)),
    };

    public AppShell()
    {
        InitializeComponent();

        // Walks from shell items through their sections to their contents and collects each
        // content's route, so the loop below skips routes the XAML already defines instead of
        // registering them a second time as global routes.
        var shellRoutes = Items.SelectMany(item => item.Items).SelectMany(section => section.Items).Select(content => content.Route).ToHashSet();
        // Each remaining page becomes a global route that Shell.GoToAsync can reach by its string.
        foreach (var (route, page) in Pages.Values.Where(p => !shellRoutes.Contains(p.Route)))
            Routing.RegisterRoute(route, page);
    }

    /// <summary>
    /// The menu is shown only while a session is open.
    /// </summary>
    protected override void OnNavigated(ShellNavigatedEventArgs args)
    {
        base.OnNavigated(args);
        // Runs after every completed navigation, including the first page of a fresh shell, so a
        // login or logout shows on the next page; a null or empty token disables the flyout, and
        // any other value enables it.
        FlyoutBehavior = string.IsNullOrEmpty(SessionInfo.Token) ? FlyoutBehavior.Disabled : FlyoutBehavior.Flyout;
    }
}
