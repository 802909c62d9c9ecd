/*
 * Bridges a session timer to callers: StartSession starts it with the login response's ExpireIn,
 * ticks go to a callback set later, and the timer's expiry is raised again as this class's event.
 */
using CYROTRA.App.Core.DTOs.Responses;

namespace CYROTRA.App.Core.Shared.SesionManager;

public sealed class SessionManager : ISessionManager
{
    private readonly ISessionTimer _sessionTimer;
    private Action<int> _updateAction;
    
    public event Action? OnSessionExpired;

    public SessionManager(ISessionTimer sessionTimer)
    {
        _sessionTimer = sessionTimer;
        _sessionTimer.OnTimeUpdated += (remainingSeconds) =>
        {
            // Ticks that arrive before SetUpdateAction is called are dropped.
            _updateAction?.Invoke(remainingSeconds);
        };
        _sessionTimer.OnSessionExpired += () =>
        {
            OnSessionExpired?.Invoke();
        };
    }

    public void StartSession(LoginResponse loginResponse)
    {
        _sessionTimer.Start(loginResponse.ExpireIn);
    }
    public void SetUpdateAction(Action<int> updateAction)
    {
        _updateAction = updateAction;
    }

}
