/*
 * Binds a CardManagerViewModel from Ioc.Default and loads it, with a null parameter, on the first
 * appearance only.
 */
using CYROTRA.App.Maui.ViewModel.ViewModels;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace CYROTRA.App.Maui.Views;

public partial class CardManagerPage : ContentPage
{
    private readonly CardManagerViewModel _cardManagerVm;
    private bool _initialized;

    public CardManagerPage()
    {
        InitializeComponent();
        _cardManagerVm = Ioc.Default.GetRequiredService<CardManagerViewModel>();
        BindingContext = _cardManagerVm;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (_initialized)
            return;

        // Set before awaiting, so an appearance mid-load does not start another load.
        _initialized = true;

        await _cardManagerVm.OnInitializeAsync(null);
    }
}
