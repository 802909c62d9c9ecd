/*
 * Binds itself to a LoginViewModel from Ioc.Default and starts no load of its own.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class LoginPage : ContentPage
{
    private readonly LoginViewModel _loginVm;

    public LoginPage()
    {
        InitializeComponent();
        _loginVm = Ioc.Default.GetRequiredService<LoginViewModel>();
        BindingContext = _loginVm;
    }
}
