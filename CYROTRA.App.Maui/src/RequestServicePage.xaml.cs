/*
 * Page code-behind that takes its view model from the default IoC container, binds to it,
 * initializes it once on first appearance, and sends back-button presses through the view model's
 * navigation service.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class RequestServicePage : ContentPage
{
    private readonly RequestServiceViewModel _requestServiceVm;
    private bool _initialized;

    public RequestServicePage()
    {
        InitializeComponent();

        _requestServiceVm = Ioc.Default.GetRequiredService<RequestServiceViewModel>();

        BindingContext = _requestServiceVm;
    }

    protected override bool OnBackButtonPressed()
    {
        _requestServiceVm.NavigationService.RemovePage<RequestServiceViewModel>();

        // Returning true marks the back press as handled, so the default back navigation does not
        // also run.
        return true;
    }
    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (_initialized)
        {
            return;
        }

        // Set before the await, so appearing again during initialization cannot start a second
        // run.
        _initialized = true;

        await _requestServiceVm.OnInitializeAsync(null);

    }

}
