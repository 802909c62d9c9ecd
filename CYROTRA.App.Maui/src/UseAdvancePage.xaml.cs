/*
 * Binds itself to a UseAdvanceViewModel from Ioc.Default; the page calls none of the view model's
 * methods.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class UseAdvancePage : ContentPage
{
    private readonly UseAdvanceViewModel _useAdvanceVm;

    public UseAdvancePage()
    {
        InitializeComponent();
        _useAdvanceVm = Ioc.Default.GetRequiredService<UseAdvanceViewModel>();
        BindingContext = _useAdvanceVm;
    }
}
