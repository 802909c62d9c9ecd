/*
 * Binds itself to an InvoiceQueryDetailViewModel from Ioc.Default; the page itself never starts
 * the view model's initialization.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class InvoiceQueryDetailPage : ContentPage
{
    private readonly InvoiceQueryDetailViewModel _invoiceQueryDetailVm;

    public InvoiceQueryDetailPage()
    {
        InitializeComponent();
        _invoiceQueryDetailVm = Ioc.Default.GetRequiredService<InvoiceQueryDetailViewModel>();
        BindingContext = _invoiceQueryDetailVm;
    }
}
