/*
 * Binds itself to a BalanceDetailViewModel from Ioc.Default; the page never calls the view model's
 * initialization itself.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class BalanceDetailPage : ContentPage
{
    private readonly BalanceDetailViewModel _balanceDetailVm;

    public BalanceDetailPage()
    {
        InitializeComponent();
        _balanceDetailVm = Ioc.Default.GetRequiredService<BalanceDetailViewModel>();
        BindingContext = _balanceDetailVm;
    }
}
