/*
 * Sends one RestSharp request through a bounded retry loop with exponential backoff and returns
 * the last response for the caller to interpret. A single client, built from the given base URL,
 * serves every attempt and is disposed once the loop ends normally. On Android 13 that client gets
 * a certificate callback accepting only connections with no SSL policy errors.
 */
using CYROTRA.App.Core.Shared.Helpers;
using RestSharp;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Threading.Tasks;

namespace CYROTRA.App.Core.Infrastructure.Data;

public class ApiRetries
{
    public static async Task<RestResponse<TResponse>> SendRequestWithRetries<TResponse>(Func<RestClient, RestRequest> requestBuilder, string baseUrl, Method method, int maxRetries = 3, int baseDelayMilliseconds = 500)
    {
        int retryCount = 0;
        int currentDelay = baseDelayMilliseconds;
        RestResponse<TResponse> response;

        RestClient client;

        if (!GlobalVariables.IsAndroid13)
        {
            client = new(baseUrl);
        }
        else
        {
            var options = new RestClientOptions(baseUrl);
            options.RemoteCertificateValidationCallback =
                (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

            client = new(options);
        }
        
        
        
        // The builder runs once, so every attempt resends the same request object; the placeholder
        // response is returned only if maxRetries is zero or less.
        var request = requestBuilder(client);
        response = new RestResponse<TResponse>(request);

        while (retryCount < maxRetries)
        {
            try
            {
                // Attempt to execute the request
                response = await client.ExecuteAsync<TResponse>(request, method);

                // OK with a body and 401 stop at once, a 5xx is retried while attempts remain, and
                // any other status is returned as is. With maxRetries 2 and base 500: attempt one
                // gets 503, the delay doubles to 1000 ms, and attempt two runs and is returned
                // whatever its status.
                if (response.StatusCode == HttpStatusCode.OK && response.Content != null)
                    break;
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    break;
                else if (retryCount < maxRetries - 1 && ShouldRetry(response))
                {
                    retryCount++;
                    currentDelay *= 2;
                    await Task.Delay(currentDelay);
                    continue;
                }
                else
                    break;
            }
            catch (Exception ex) when (ShouldRetry(ex)) // Ensure to define exceptions worthy of retrying only
            {
                // On the last attempt the timeout or cancellation is rethrown instead of returning
                // a response.
                if (retryCount < maxRetries - 1)
                {
                    retryCount++;
                    currentDelay *= 2; // Exponential backoff
                    await Task.Delay(currentDelay);
                    continue;
                }
                throw; // Rethrow if max retries reached
            }
        }

        client.Dispose();
        return response;
    }

    private static bool ShouldRetry(RestResponse response)
    {
        // Matches 500 through 599 inclusive.
        return response.StatusCode >= HttpStatusCode.InternalServerError && response.StatusCode <= (HttpStatusCode)599;
    }

    private static bool ShouldRetry(Exception ex)
    {
        // Retry on timeout or other transient errors, not on exceptions related to bad data (e.g., deserialization errors)
        return ex is TimeoutException || ex is OperationCanceledException;
    }
}
