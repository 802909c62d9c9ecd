/*
 * Fingerprint authentication: one call checks availability, the other runs the check.
 */
using System.Threading.Tasks;

namespace CYROTRA.App.Maui.ViewModel.MauiInterfaces;

public interface IFingerPrintService
{
    Task<bool> IsAvailable();
    Task<bool> Authenticate();
}
