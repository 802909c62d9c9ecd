/*
 * Counts down once per second on a thread-pool timer and reports each decremented value, then
 * stops and signals expiry on the tick after zero.
 */
namespace CYROTRA.App.Core.Shared.SesionManager;

public sealed class SessionTimer : ISessionTimer
{
    private Timer _timer;
    private int _remainingSeconds;

    public event Action<int>? OnTimeUpdated;
    public event Action? OnSessionExpired;

    public void Start(int durationInSeconds)
    {
        _remainingSeconds = durationInSeconds;
        // A new session replaces the running one's timer, so only one counts down.
        _timer?.Dispose();
        // A due time of 0 runs the first decrement at once.
        _timer = new Timer(OnTimedEvent, null, 0, 1000); // 每秒觸發一次
    }
    public void Stop()
    {
        _timer?.Dispose();
    }

    private void OnTimedEvent(object state)
    {
        // A duration of 2 reports 1, then 0, and expires on the third tick.
        if (_remainingSeconds > 0)
        { 
            _remainingSeconds--;
            OnTimeUpdated?.Invoke(_remainingSeconds);
        }
        else
        {
            _timer?.Dispose();
            OnSessionExpired?.Invoke();
        }
    }
}
