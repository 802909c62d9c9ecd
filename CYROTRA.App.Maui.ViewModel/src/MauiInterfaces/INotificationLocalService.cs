/*
 * Local notifications: shows one, and requests permission to post them.
 */
using System.Threading.Tasks;

namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface INotificationLocalService
{
    void ShowNotification();

    Task RequestPermission();
}
