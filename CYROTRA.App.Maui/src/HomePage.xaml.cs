/*
 * Binds a HomeViewModel from Ioc.Default and loads it, with a null parameter, only the first time
 * the page appears.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class HomePage : ContentPage
{
    private readonly HomeViewModel _homeVm;
    private bool _initialized;

    public HomePage()
    {
        InitializeComponent();
        _homeVm = Ioc.Default.GetRequiredService<HomeViewModel>();
        BindingContext = _homeVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (_initialized)
            return;

        // Set before the await, so reappearing while loading does not begin a second load.
        _initialized = true;

        await _homeVm.OnInitializeAsync(null);
    }
}
