using CYROTRA.App.Maui.ViewModel.MauiInterfaces;

namespace CYROTRA.App.Maui.Services;

/// <summary>
/// Alerts on the page the user sees: the top modal page, else the Shell's current page.
/// </summary>
public sealed class MessageService : IMessageService
{
    private static Page CurrentPage => Shell.Current.Navigation.ModalStack.LastOrDefault() ?? Shell.Current.CurrentPage;

    public Task ShowMessage(string title, string message, string button) =>
        CurrentPage.DisplayAlertAsync(title, message, button);

    public Task<bool> ShowConfirmation(string title, string message, string cancelButton, string acceptButton) =>
        CurrentPage.DisplayAlertAsync(title, message, acceptButton, cancelButton);
}
