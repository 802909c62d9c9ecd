/*
 * Binds a CostumerPageViewModel from Ioc.Default, awaits its popup on every appearance, then loads
 * it once with a null parameter.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class CustomerServicePage : ContentPage
{
    private readonly CostumerPageViewModel _costumerPageVm;
    private bool _initialized;

    public CustomerServicePage()
    {
        InitializeComponent();
        _costumerPageVm = Ioc.Default.GetRequiredService<CostumerPageViewModel>();
        BindingContext = _costumerPageVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // The call popup opens each time the page appears.
        await _costumerPageVm.ShowPopup();

        // This check comes after the popup, so the first load waits until ShowPopup's task
        // completes.
        if (_initialized)
            return;

        _initialized = true;

        await _costumerPageVm.OnInitializeAsync(null);
    }
}
