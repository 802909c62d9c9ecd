/*
 * Entry screen that offers login and registration and holds four resource texts for display. When
 * it initializes, it asks for notification permission.
 */
using CommunityToolkit.Mvvm.Input;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.MauiInterfaces;

namespace CYROTRA.App.Maui.ViewModel.ViewModels;

public sealed class HomeViewModel : BaseViewModel
{
    public HomeViewModel()
    {
        NavigateToLoginCommand = new AsyncRelayCommand(NavigateToLogin);
        NavigateToRegisterCommand = new AsyncRelayCommand(NavigateToRegister);

        // The four texts are read from resources once, when the view model is built.
        Texts =
        [
            ResourcesVm.HomeCyrotraText1,
            ResourcesVm.HomeCyrotraText2,
            ResourcesVm.HomeCyrotraText3,
            ResourcesVm.HomeCyrotraText4
        ];
    }

    #region Variables

    private List<string> _texts;
    public List<string> Texts
    {
        // Returns a new empty list when nothing is set, so bindings never get null.
        get => _texts ?? [];
        set => SetProperty(ref _texts, value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// IsBusy stays true for as long as the navigation call is awaited.
    /// </summary>
    private async Task NavigateToLogin()
    {
        IsBusy = true;
        await NavigationService.NavigateToAsync<LoginViewModel>(animated: false);
        IsBusy = false;
    }
    
    private async Task NavigateToRegister()
    {
        IsBusy = true;
        await NavigationService.NavigateToAsync<RegisterNewUserViewModel>(animated: false);
        IsBusy = false;
    }

    /// <summary>
    /// Asks for notification permission each time the page initializes.
    /// </summary>
    public override async Task OnInitializeAsync(object parameter)
    {
        await NotificationService.RequestPermission();
    }
  
    #endregion

    #region Commands

    public IAsyncRelayCommand NavigateToLoginCommand { get; }
    public IAsyncRelayCommand NavigateToRegisterCommand { get; }

    #endregion
}
