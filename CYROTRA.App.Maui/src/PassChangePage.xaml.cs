/*
 * Binds itself to a PassChangeViewModel from Ioc.Default; the page runs none of the view model's
 * initialization.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class PassChangePage : ContentPage
{
    private readonly PassChangeViewModel _passChangeVm;

    public PassChangePage()
    {
        InitializeComponent();
        _passChangeVm = Ioc.Default.GetRequiredService<PassChangeViewModel>();
        BindingContext = _passChangeVm;
    }
}
