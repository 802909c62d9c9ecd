/*
 * Binds a BalanceViewModel from Ioc.Default and loads it, with a null parameter, on the page's
 * first appearance only.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class BalancePage : ContentPage
{
    private readonly BalanceViewModel _balanceVm;
    private bool _initialized;

    public BalancePage()
    {
        InitializeComponent();
        _balanceVm = Ioc.Default.GetRequiredService<BalanceViewModel>();
        BindingContext = _balanceVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (_initialized)
            return;

        // Set before the await, so reappearing while the load still runs starts no second load.
        _initialized = true;

        await _balanceVm.OnInitializeAsync(null);
    }
}
