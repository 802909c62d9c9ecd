/*
 * Reports whether a network connection is available; BaseViewModel checks this before running
 * actions.
 */
namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface IConnectivityService
{
    bool CheckConnection();
}
