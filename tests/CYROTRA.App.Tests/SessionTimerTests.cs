/*
 * Tests the session countdown without the app or the gateway. SessionManager with a SessionTimer
 * reports the seconds left and raises an expiry event, and a SessionTimer alone is restarted.
 */
using CYROTRA.App.Core.DTOs.Responses;
using CYROTRA.App.Core.Shared.SesionManager;

namespace CYROTRA.App.Tests;

public class SessionTimerTests
{
    [Fact]
    public async Task CountsDownEachSecondThenExpiresOnce()
    {
        var manager = new SessionManager(new SessionTimer());
        var ticks = new List<int>();
        var expired = new TaskCompletionSource();
        manager.SetUpdateAction(seconds => { lock (ticks) ticks.Add(seconds); });
        manager.OnSessionExpired += () => expired.TrySetResult();

        manager.StartSession(new LoginResponse { AccessToken = "t", TokenType = "Bearer", ExpireIn = 2 });

        await expired.Task.WaitAsync(TimeSpan.FromSeconds(10));
        // With ExpireIn 2, the update action sees 1 and then 0, and nothing more by the time
        // expiry fires.
        Assert.Equal(new[] { 1, 0 }, ticks);
    }

    [Fact]
    public async Task ANewSessionReplacesTheRunningCountdown()
    {
        var timer = new SessionTimer();
        var expiries = 0;
        timer.OnSessionExpired += () => Interlocked.Increment(ref expiries);

        timer.Start(60);
        // Within the 3.5 seconds waited, only the 1-second countdown can end, so the count must be
        // exactly one.
        timer.Start(1);

        await Task.Delay(3500);
        Assert.Equal(1, expiries);
    }
}
