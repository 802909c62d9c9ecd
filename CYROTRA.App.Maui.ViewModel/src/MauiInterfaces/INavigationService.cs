/*
 * Navigation keyed by view model type: pushing or showing modally with an optional parameter,
 * popping, removing a page, opening a web URL, and two logout calls. BaseViewModel uses it for its
 * logout and close-modal commands.
 */
using System.Threading.Tasks;
using CYROTRA.App.Maui.ViewModel.Base;

namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface INavigationService
{
    Task NavigateToAsync<TViewModel>(bool modal = false, bool animated = true, object parameter = null) where TViewModel : BaseViewModel;

    Task NavigateToWeb(string url);
    
    void RemovePage<TViewModel>() where TViewModel : BaseViewModel;

    Task NavigatePopAsync(bool animated = true);

    Task NavigatePopModalAsync(bool animated = true);

    Task NavigatePopToRootAsync(bool animated);

    Task NavigatePushAsync(string pageName);

    Task Logout();
    
    Task LogoutSession();
}
