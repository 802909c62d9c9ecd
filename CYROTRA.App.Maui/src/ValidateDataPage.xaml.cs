/*
 * Shows the validation screen bound to a container-resolved view model, and routes the hardware
 * back button to that view model's close command.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class ValidateDataPage : ContentPage
{
    private readonly ValidateDataViewModel _validateDataVm;
    public ValidateDataPage()
	{
		InitializeComponent();
        _validateDataVm = Ioc.Default.GetRequiredService<ValidateDataViewModel>();
        BindingContext = _validateDataVm;
    }

    protected override bool OnBackButtonPressed()
    {
        _validateDataVm.CloseModalCommand.Execute(null);
        // Returning true marks the press as handled, so the default back navigation does not also
        // run.
        return true;
    }
}
