/*
 * Binds a PayInvoicesViewModel from Ioc.Default and reinitializes it, with a null parameter, on
 * every appearance, so returning to the page reloads it.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class PayInvoicesPage : ContentPage
{
    private readonly PayInvoicesViewModel _payInvoicesVm;

    public PayInvoicesPage()
    {
        InitializeComponent();
        _payInvoicesVm = Ioc.Default.GetRequiredService<PayInvoicesViewModel>();
        BindingContext = _payInvoicesVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // NavigationService.NavigateToAsync also initializes this view model after a push, with
        // its own parameter.
        await _payInvoicesVm.OnInitializeAsync(null);
    }
}
