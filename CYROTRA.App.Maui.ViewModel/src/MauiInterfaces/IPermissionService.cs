/*
 * Paired check and request calls for the camera, location and phone-state permissions, each
 * returning a bool.
 */
using System.Threading.Tasks;

namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface IPermissionService
{
    Task<bool> CheckCameraPermission();

    Task<bool> RequestCameraPermission();
    
    Task<bool> CheckLocationPermission();

    Task<bool> RequestLocationPermission();

    Task<bool> CheckReadPhonestatePermission();

    Task<bool> RequestReadPhonestatePermission();
}
