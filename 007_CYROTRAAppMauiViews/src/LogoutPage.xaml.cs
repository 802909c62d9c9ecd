using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class LogoutPage : ContentPage
{
    private readonly LogoutViewModel _logoutVm;
    private bool _initialized;

    public LogoutPage()
    {
        InitializeComponent();
        _logoutVm = Ioc.Default.GetRequiredService<LogoutViewModel>();
        BindingContext = _logoutVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (_initialized)
            return;

        _initialized = true;

        await _logoutVm.OnInitializeAsync(null);
    }
}
