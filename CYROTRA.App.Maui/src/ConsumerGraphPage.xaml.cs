using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class ConsumerGraphPage : ContentPage
{
	private readonly ConsumerGraphViewModel _consumerGraphVm;

	public ConsumerGraphPage()
	{
		InitializeComponent();
		_consumerGraphVm = Ioc.Default.GetRequiredService<ConsumerGraphViewModel>();
		BindingContext = _consumerGraphVm;
	}

	/// <summary>
	/// Runs on every appearance: the view model reloads the contracts unless it is coming back
	/// from the chart detail.
	/// </summary>
	protected override void OnAppearing()
	{
		_consumerGraphVm.OnInitializeAsync(null);
		base.OnAppearing();
	}
}
