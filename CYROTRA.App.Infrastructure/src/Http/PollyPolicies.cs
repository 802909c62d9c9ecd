/*
 * Builds the shared async retry policy for HTTP calls: transient failures and 429 Too Many
 * Requests replies are retried up to three times with growing waits, and each retry is logged as a
 * warning.
 */
using Microsoft.Extensions.Logging;
using Polly;
using Polly.Extensions.Http;
using System.Net;

namespace CYROTRA.App.Infrastructure.Http;

/// <summary>Centralised Polly retry + back-off policies.</summary>
public static class PollyPolicies
{
    public static IAsyncPolicy<HttpResponseMessage> GetRetryPolicy(ILogger logger)
    {
        // The wait is 2 to the power of the retry number in seconds, so the three retries pause 2,
        // 4 and 8 seconds.
        return HttpPolicyExtensions
            .HandleTransientHttpError()
            .OrResult(msg => msg.StatusCode == HttpStatusCode.TooManyRequests)
            .WaitAndRetryAsync(
                retryCount: 3,
                sleepDurationProvider: retry => TimeSpan.FromSeconds(Math.Pow(2, retry)),
                onRetry: (outcome, timespan, retry, ctx) =>
                {
                    logger.LogWarning("Retry {Retry} due to {Reason}. Waiting {Delay}ms",
                                      retry,
                                      outcome.Exception?.Message ?? outcome.Result.StatusCode.ToString(),
                                      timespan.TotalMilliseconds);
                });
    }
}
