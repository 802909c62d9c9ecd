/*
 * User dialogs: a message with a single button, and a two-button confirmation that returns the
 * user's choice as a bool.
 */
using System.Threading.Tasks;

namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface IMessageService
{
    Task ShowMessage(string title, string message, string button);
    
    Task<bool> ShowConfirmation(string title, string message, string cancelButton, string acceptButton);
}
