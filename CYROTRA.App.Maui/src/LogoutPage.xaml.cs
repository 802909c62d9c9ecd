/*
 * Binds a LogoutViewModel from Ioc.Default and runs its initialization, with a null parameter,
 * each time the page appears.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class LogoutPage : ContentPage
{
    private readonly LogoutViewModel _logoutVm;

    public LogoutPage()
    {
        InitializeComponent();
        _logoutVm = Ioc.Default.GetRequiredService<LogoutViewModel>();
        BindingContext = _logoutVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // There is no first-time guard here, so each appearance starts the view model's
        // initialization again.
        await _logoutVm.OnInitializeAsync(null);
    }
}
