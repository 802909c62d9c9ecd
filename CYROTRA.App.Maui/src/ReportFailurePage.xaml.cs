/*
 * Hosts a view model it creates as binding context, runs that model's async setup once on first
 * appearance, and sends the back button to its navigation service.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;

namespace CYROTRA.App.Maui.Views;

public partial class ReportFailurePage : ContentPage
{
    private readonly ReportFailureViewModel _reportFailureVm;
    private bool _initialized;

    public ReportFailurePage()
    {
        InitializeComponent();

        _reportFailureVm = new ReportFailureViewModel();
        BindingContext = _reportFailureVm;
    }

    protected override bool OnBackButtonPressed()
    {
        _reportFailureVm.NavigationService.RemovePage<ReportFailureViewModel>();
        // Returning true marks the press as handled, so MAUI skips its default back navigation.
        return true;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // Later appearances skip setup.
        if (_initialized)
            return;

        _initialized = true;

        await _reportFailureVm.OnInitializeAsync(null);
    }
}
