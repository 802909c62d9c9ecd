/*
 * Supplies the app version to the view models as a string.
 */
namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface IGetVersionApp
{
    string GetVersion();
}
