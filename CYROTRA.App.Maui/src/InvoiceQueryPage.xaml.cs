/*
 * Binds an InvoicesQueryViewModel from Ioc.Default and loads it with a null parameter on the
 * page's first appearance; later appearances skip the load.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class InvoiceQueryPage : ContentPage
{
    private readonly InvoicesQueryViewModel _invoicesQueryVm;
    private bool _initialized;

    public InvoiceQueryPage()
    {
        InitializeComponent();
        _invoicesQueryVm = Ioc.Default.GetRequiredService<InvoicesQueryViewModel>();
        BindingContext = _invoicesQueryVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (_initialized)
            return;

        // Set before awaiting, so an appearance during the load starts no second one.
        _initialized = true;

        await _invoicesQueryVm.OnInitializeAsync(null);
    }
}
