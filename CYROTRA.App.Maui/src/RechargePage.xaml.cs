/*
 * Binds a RechargeViewModel from Ioc.Default and loads it, with a null parameter, only on the
 * first appearance of the page.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class RechargePage : ContentPage
{
    private readonly RechargeViewModel _rechargeVm;
    private bool _initialized;

    public RechargePage()
    {
        InitializeComponent();
        _rechargeVm = Ioc.Default.GetRequiredService<RechargeViewModel>();
        BindingContext = _rechargeVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (_initialized)
            return;

        // Set before the await, so reappearing while loading does not start another load.
        _initialized = true;

        await _rechargeVm.OnInitializeAsync(null);
    }
}
