/*
 * Loads the page's XAML, then takes the view model from the toolkit's default service container
 * and makes it the page's binding context.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CYROTRA.App.Maui.ViewModel.ViewModels;

namespace CYROTRA.App.Maui.Views;

public partial class RegisterNewUserPage : ContentPage
{
    private readonly RegisterNewUserViewModel _registerUserVm;

    public RegisterNewUserPage()
    {
        InitializeComponent();
        // GetRequiredService throws if no view model is registered, so the container must be
        // configured before this page is built.
        _registerUserVm = Ioc.Default.GetRequiredService<RegisterNewUserViewModel>();
        BindingContext = _registerUserVm;
    }
}
