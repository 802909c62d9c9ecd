/*
 * Binds itself to a ConsumerGraphDetailViewModel from Ioc.Default, which throws if that view model
 * is not registered; the page triggers no load itself.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class ConsumerGraphDetailPage : ContentPage
{
    private readonly ConsumerGraphDetailViewModel _consumerGraphDetailVm;

    public ConsumerGraphDetailPage()
    {
        InitializeComponent();
        _consumerGraphDetailVm = Ioc.Default.GetRequiredService<ConsumerGraphDetailViewModel>();
        BindingContext = _consumerGraphDetailVm;
    }
}
