/*
 * Contract for a countdown in seconds that reports each tick and announces expiry.
 */
namespace CYROTRA.App.Core.Shared.SesionManager;

public interface ISessionTimer
{
    event Action<int>? OnTimeUpdated;
    event Action? OnSessionExpired;
    void Start(int durationInSeconds);
    void Stop();
}
