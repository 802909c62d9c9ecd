using CYROTRA.App.Maui.ViewModel.ViewModels;

namespace CYROTRA.App.Maui.Views;

public partial class ConsumerGraphPage : ContentPage
{
	/// <summary>
	/// Bindings here resolve only once a ConsumerGraphViewModel becomes BindingContext.
	/// </summary>
	public ConsumerGraphPage()
	{
		InitializeComponent();
	}
}
