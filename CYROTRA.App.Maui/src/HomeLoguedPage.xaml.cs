/*
 * Binds itself to a HomeLoguedViewModel from Ioc.Default and never calls the view model's
 * initialization itself.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class HomeLoguedPage : ContentPage
{
    private readonly HomeLoguedViewModel _homeLoguedVm;

    public HomeLoguedPage()
    {
        InitializeComponent();
        _homeLoguedVm = Ioc.Default.GetRequiredService<HomeLoguedViewModel>();
        BindingContext = _homeLoguedVm;
    }
}
