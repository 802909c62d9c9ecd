/*
 * Binds itself to a PaymentMethodViewModel from Ioc.Default and leaves its initialization to the
 * code that navigates here.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class PaymentMethodPage : ContentPage
{
    private readonly PaymentMethodViewModel _paymentMethodVm;

    public PaymentMethodPage()
    {
        InitializeComponent();
        _paymentMethodVm = Ioc.Default.GetRequiredService<PaymentMethodViewModel>();
        BindingContext = _paymentMethodVm;
    }
}
