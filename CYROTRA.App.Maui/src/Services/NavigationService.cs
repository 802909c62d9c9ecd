/*
 * Shows a view model's page by looking its page type up in AppShell.Pages, building it through the
 * service provider and pushing it on Shell.Current's modal or navigation stack. It then
 * initializes the page's view model with the caller's parameter. Removing and popping check the
 * modal stack before the navigation stack.
 */
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.Shared.SesionManager;
using CYROTRA.App.Maui.ViewModel.Base;
using CYROTRA.App.Maui.ViewModel.MauiInterfaces;

namespace CYROTRA.App.Maui.Services;

/// <summary>
/// Shows the page registered in AppShell for a view model, over the Shell's navigation stacks.
/// </summary>
public sealed class NavigationService(IServiceProvider services) : INavigationService
{
    private static INavigation Navigation => Shell.Current.Navigation;

    public async Task NavigateToAsync<TViewModel>(bool modal = false, bool animated = true, object parameter = null) where TViewModel : BaseViewModel
    {
        // Throws KeyNotFoundException for a view model missing from AppShell.Pages.
        var page = (Page)services.GetRequiredService(AppShell.Pages[typeof(TViewModel)].Page);
        if (modal)
            await Navigation.PushModalAsync(page, animated);
        else
            await Navigation.PushAsync(page, animated);

        // Runs after the push completes; the page's constructor set BindingContext, and anything
        // there other than a BaseViewModel makes the cast throw.
        await ((BaseViewModel)page.BindingContext).OnInitializeAsync(parameter);
    }

    public async Task NavigateToWeb(string url)
    {
        await Browser.Default.OpenAsync(url);
    }

    public void RemovePage<TViewModel>() where TViewModel : BaseViewModel
    {
        var page = Navigation.ModalStack.LastOrDefault(p => p.BindingContext is TViewModel);
        if (page != null)
        {
            // Only a match on top is popped, unawaited; a match lower in the modal stack stays,
            // and the navigation stack is not searched.
            _ = page == Navigation.ModalStack[^1] ? Navigation.PopModalAsync() : Task.CompletedTask;
            return;
        }

        // Skip(1) keeps the stack's first entry, the section root, out of the search.
        page = Navigation.NavigationStack.Skip(1).LastOrDefault(p => p?.BindingContext is TViewModel);
        if (page == null)
        {
            // A menu page is its section's root: leaving it goes to the menu's first entry, Inicio.
            if (Shell.Current.CurrentPage?.BindingContext is TViewModel)
                Shell.Current.CurrentItem = Shell.Current.Items[0];
            return;
        }

        // The top page is popped, unawaited; a lower one is taken out of the stack directly.
        if (page == Navigation.NavigationStack[^1])
            _ = Navigation.PopAsync();
        else
            Navigation.RemovePage(page);
    }

    public async Task NavigatePopAsync(bool animated = true)
    {
        if (Navigation.ModalStack.Count > 0)
            await Navigation.PopModalAsync(animated);
        else
            await Navigation.PopAsync(animated);
    }

    public async Task NavigatePopModalAsync(bool animated = true)
    {
        await Navigation.PopModalAsync(animated);
    }

    public async Task NavigatePopToRootAsync(bool animated)
    {
        while (Navigation.ModalStack.Count > 0)
            await Navigation.PopModalAsync(animated);
        await Navigation.PopToRootAsync(animated);
    }

    public async Task NavigatePushAsync(string pageName)
    {
        await Shell.Current.GoToAsync(pageName);
    }

    public async Task Logout()
    {
        // The token must be empty before the new AppShell navigates, so that its OnNavigated
        // disables the flyout.
        services.GetRequiredService<ISessionTimer>().Stop();
        SessionInfo.Token = string.Empty;
        SessionInfo.AccountInfo = Array.Empty<AccountDto>();
        while (Navigation.ModalStack.Count > 0)
            await Navigation.PopModalAsync(false);
        // A new shell: the welcome page as the root, and the next session's pages made anew.
        Shell.Current.Window.Page = new AppShell();
    }

    /// <summary>
    /// Runs Logout on the Shell's dispatcher, so this may be called from any thread.
    /// </summary>
    public Task LogoutSession() => Shell.Current.Dispatcher.DispatchAsync(Logout);
}
