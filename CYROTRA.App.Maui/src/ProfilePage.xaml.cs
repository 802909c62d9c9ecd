/*
 * Binds a ProfileViewModel from Ioc.Default and loads it, with a null parameter, only on the
 * page's first appearance.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class ProfilePage : ContentPage
{
    private readonly ProfileViewModel _profileVm;
    private bool _initialized;

    public ProfilePage()
    {
        InitializeComponent();
        _profileVm = Ioc.Default.GetRequiredService<ProfileViewModel>();
        BindingContext = _profileVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (_initialized)
            return;

        // Set before awaiting, so an appearance during the load starts no second one.
        _initialized = true;

        await _profileVm.OnInitializeAsync(null);
    }
}
