/*
 * Binds itself to a PaymentHistoryDetailViewModel from Ioc.Default; nothing in the page starts the
 * view model's initialization.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class PaymentHistoryDetailPage : ContentPage
{
    private readonly PaymentHistoryDetailViewModel _paymentHistoryDetailVm;

    public PaymentHistoryDetailPage()
    {
        InitializeComponent();
        _paymentHistoryDetailVm = Ioc.Default.GetRequiredService<PaymentHistoryDetailViewModel>();
        BindingContext = _paymentHistoryDetailVm;
    }
}
