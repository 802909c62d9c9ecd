/*
 * A MAUI page takes its view model from the default service container, binds to it, and asks it to
 * initialize each time the page appears.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class SelectContractPage : ContentPage
{
    private readonly SelectContractViewModel _selectContractVm;

    public SelectContractPage()
    {
        InitializeComponent();
        _selectContractVm = Ioc.Default.GetRequiredService<SelectContractViewModel>();
        BindingContext = _selectContractVm;
    }

    protected override void OnAppearing()
    {
        // The returned task is not awaited, so base.OnAppearing runs before initialization
        // completes.
        _selectContractVm.OnInitializeAsync(null);
        base.OnAppearing();
    }
}
