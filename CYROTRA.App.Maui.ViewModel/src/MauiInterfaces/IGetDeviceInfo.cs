/*
 * Supplies a device identifier string to the view models.
 */
namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface IGetDeviceInfo
{
    string GetDeviceId();
}
