/*
 * Binds itself to a CardAddViewModel from Ioc.Default and starts no loading of its own.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class CardAddPage : ContentPage
{
    private readonly CardAddViewModel _cardAddVm;

    public CardAddPage()
    {
        InitializeComponent();
        _cardAddVm = Ioc.Default.GetRequiredService<CardAddViewModel>();
        BindingContext = _cardAddVm;
    }
}
