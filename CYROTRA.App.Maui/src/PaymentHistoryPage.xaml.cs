/*
 * Binds a PaymentHistoryViewModel from Ioc.Default and loads it with a null parameter the first
 * time the page appears; later appearances skip it.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class PaymentHistoryPage : ContentPage
{
    private readonly PaymentHistoryViewModel _paymentHistoryVm;
    private bool _initialized;

    public PaymentHistoryPage()
    {
        InitializeComponent();
        _paymentHistoryVm = Ioc.Default.GetRequiredService<PaymentHistoryViewModel>();
        BindingContext = _paymentHistoryVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (_initialized)
            return;

        // Set before the await, so reappearing mid-load cannot begin a second load.
        _initialized = true;

        await _paymentHistoryVm.OnInitializeAsync(null);
    }
}
