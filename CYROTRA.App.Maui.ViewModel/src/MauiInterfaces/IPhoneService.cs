/*
 * Hands a phone number to the platform phone feature and returns a bool result.
 */
using System.Threading.Tasks;

namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface IPhoneService
{
    Task<bool> OpenPhone(string phoneNumber);
}
