/*
 * Contract for starting a session from a login response, reporting remaining time through a
 * settable callback, and signalling expiry.
 */
using CYROTRA.App.Core.DTOs.Responses;

namespace CYROTRA.App.Core.Shared.SesionManager;

public interface ISessionManager
{
    event Action? OnSessionExpired;
    void StartSession(LoginResponse loginResponse);
    void SetUpdateAction(Action<int> updateAction);
}
