/*
 * Wraps RestSharp calls to a REST backend behind Get, Post, Put and Delete methods that share a
 * base URL and an optional bearer token, both set beforehand through the write-only properties.
 * Each method builds an absolute URL, attaches the token, sends the request through ApiRetries
 * with two attempts, and hands the response to ProcessResponse. ProcessResponse maps the HTTP
 * status to a result or an exception. A 200 body is parsed into RestApiResponse.Data and a 204
 * gives an empty result, while 404, 409 and other codes raise exceptions built from the body's
 * message.
 */
using CYROTRA.App.Core.Domain.DataInterfaces;
using CYROTRA.App.Core.Domain.Models;
using CYROTRA.App.Core.DTOs;
using CYROTRA.App.Core.Shared.Helpers;
using CYROTRA.App.Infrastructure.Shared.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace CYROTRA.App.Core.Infrastructure.Data;

public sealed class ApiClient : IApiClient
{
    public class ErrorResponse
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public List<string> Details { get; set; }
    }

    /// <summary>
    /// Shape read by CheckUnauthorizedResponse; all three members must match for a 401/403 to count
    /// as an ended session.
    /// </summary>
    public class ErrorUnauthorizedResponse
    {
        public string Type { get; set; }
        public string Title { get; set; }
        public int Status { get; set; }
    }

    /// <summary>
    /// Prepended to every relative url by plain concatenation, so the separating slash must come
    /// from one side or the other; if it is never set, url is used as given.
    /// </summary>
    string _baseUrl;
    public string BaseUrl { set => _baseUrl = value; }

    /// <summary>
    /// Sent as an Authorization Bearer header only when non-empty; a null or empty token sends
    /// requests without that header.
    /// </summary>
    string _bearerToken;
    public string BearerToken { set => _bearerToken = value; }

    public async Task<RestApiResponse<TReceive>> Get<TReceive>(string url, IDictionary<string, string> parameters)
    {
        string fullUrl = _baseUrl + url;

        // A value containing a slash switches to path mode: every value, unescaped and in
        // enumeration order, is appended as a segment and keys are dropped, so {id: "7/items"}
        // gives base+url+"/7/items". Otherwise pairs are escaped into a query, so {q: "a b"} gives
        // "?q=a%20b", and an empty dictionary adds nothing.
        if (parameters.Values.Any(value => value.Contains("/")))
        {
            fullUrl += "/";
            fullUrl += string.Join("/", parameters.Values);
        }
        else
        {
            string queryString = string.Join("&", parameters
                .Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value)));

            if (!string.IsNullOrEmpty(queryString))
            {
                fullUrl += "?" + queryString;
            }
        }

        RestRequest request = new(fullUrl, Method.Get);
        request = AddBearerToken(request);

        // The full URL serves as both the client's base URL and the request resource; a failing
        // status surfaces as an exception from ProcessResponse, not as a returned result.
        var response = await SendRequestWithRetries<TReceive>(request, fullUrl, Method.Get);
        return ProcessResponse<TReceive>(response);
    }

    public async Task<RestApiResponse<TReceive>> Post<TSend, TReceive>(string url, TSend data, bool? isLogin = null)
    {
        string fullUrl = _baseUrl + url;
        RestRequest request = new(fullUrl, Method.Post);

        // The body is written with System.Text.Json while responses are read with Newtonsoft, so
        // naming attributes on a type apply differently in each direction.
        var json = System.Text.Json.JsonSerializer.Serialize(data);
        request.AddBody(json);
        request = AddBearerToken(request);

        var response = await SendRequestWithRetries<TReceive>(request, fullUrl, Method.Post);
        

        // isLogin only matters for 401/403 responses, where any non-null value makes the body be
        // parsed into the result instead of returning an empty one.
        return ProcessResponse<TReceive>(response, isLogin);
    }

    public async Task<RestApiResponse<TReceive>> Put<TSend, TReceive>(string url, TSend data)
    {
        string fullUrl = _baseUrl + url;
        RestRequest request = new(fullUrl, Method.Put);

        request.AddBody(System.Text.Json.JsonSerializer.Serialize<TSend>(data), ContentType.Json);
        request = AddBearerToken(request);
        var response = await SendRequestWithRetries<TReceive>(request, fullUrl, Method.Put);
        return ProcessResponse<TReceive>(response);
    }

    public async Task<RestApiResponse<TReceive>> Delete<TSend, TReceive>(string url, TSend data)
    {
        string fullUrl = _baseUrl + url;
        RestRequest request = new(fullUrl, Method.Delete);

        request.AddBody(System.Text.Json.JsonSerializer.Serialize<TSend>(data), ContentType.Json);
        request = AddBearerToken(request);
        var response = await SendRequestWithRetries<TReceive>(request, fullUrl, Method.Delete);
        return ProcessResponse<TReceive>(response);
    }

    /// <summary>
    /// Same URL rules as Get; the response is parsed as string and dropped, so this call reports
    /// failure only by throwing.
    /// </summary>
    public async Task Delete(string url, IDictionary<string, string> parameters)
    {
        string fullUrl = _baseUrl + url;

        if (parameters.Values.Any(value => value.Contains("/")))
        {
            fullUrl += "/";
            fullUrl += string.Join("/", parameters.Values);
        }
        else
        {
            string queryString = string.Join("&", parameters
                .Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value)));

            if (!string.IsNullOrEmpty(queryString))
            {
                fullUrl += "?" + queryString;
            }
        }

        RestRequest request = new(fullUrl, Method.Delete);
        request = AddBearerToken(request);
        ProcessResponse(await SendRequestWithRetries<string>(request, fullUrl, Method.Delete));
    }

    private RestRequest AddBearerToken(RestRequest request)
    {
        if (!string.IsNullOrEmpty(_bearerToken))
        {
            request.AddHeader("Authorization", "Bearer " + _bearerToken);
        }
        return request;
    }

    /// <summary>
    /// At most two attempts with a 500 ms base delay; the backoff itself lives in ApiRetries.
    /// </summary>
    private static async Task<RestResponse<TResponse>> SendRequestWithRetries<TResponse>(RestRequest request, string baseUrl, Method method)
    {
        return await ApiRetries.SendRequestWithRetries<TResponse>(restClient => request, baseUrl, method, 2, 500);
    }

    private static RestApiResponse<TResponse> ProcessResponse<TResponse>(RestResponse<TResponse> response, bool? isLogin = null)
    {
        if (response == null)
            throw new ArgumentNullException(nameof(response));

        try
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.NoContent:
                    return HandleNoContent(response);
                case HttpStatusCode.OK:
                    return HandleSuccessResponse(response);
                // A 401 or 403 ends the session only when the body matches the exact
                // problem-details shape checked below. Any other 401/403 body is read only for a
                // login call, and never counts as a success.
                case HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden:
                    if (CheckUnauthorizedResponse(response))
                        throw new AuthenticationException("La sesión ha finalizado");

                    return HandleUnauthorizedOrForbidden(response, isLogin);

                // The 404, 409 and default handlers throw in every branch; the break statements
                // and the final throw only keep the method's return path complete.
                case HttpStatusCode.NotFound:
                    HandleNotFoundStatusCode(response);
                    break;
                case HttpStatusCode.Conflict:
                    HandleConflict(response);
                    break;
                default:
                    HandleUnexpectedStatusCode(response);
                    break;
            }
        }
        catch (Newtonsoft.Json.JsonException ex)
        {
            // Catches Newtonsoft failures from any handler, including JObject.Parse in
            // HandleConflict, but not the BusinessException or AuthenticationException raised on
            // purpose.
            throw new Exception("Error parsing response content", ex);
        }

        throw new Exception("Unhandled response scenario");
    }

    private static RestApiResponse<TResponse> HandleUnauthorizedOrForbidden<TResponse>(RestResponse<TResponse> response, bool? isLogin)
    {
        var result = new RestApiResponse<TResponse>();
        // Any non-null isLogin, true or false, lets the error body be parsed as TResponse so the
        // caller can read the login failure; otherwise the result carries no data, and
        // NotificationType is not set here.
        if (isLogin != null)
        {
            var data = JsonConvert.DeserializeObject<TResponse>(response.Content);

            result.Data.Add(data);

            return result;
        }

        return result;
    }

    private static bool CheckUnauthorizedResponse(RestResponse response)
    {
        if (response == null || response.Content == null)
        {
            return false;
        }

        // Null content returns false without parsing; a body whose Type, Title and Status don't
        // all match also returns false, so the caller falls back to HandleUnauthorizedOrForbidden.
        var data = JsonConvert.DeserializeObject<ErrorUnauthorizedResponse>(response.Content);

        if (data != null && data.Type == "https://httpstatuses.com/401" && data.Title == "Unauthorized" && data.Status == 401)
        {
            return true;
        }

        return false;
    }

    private static void HandleConflict<TResponse>(RestResponse<TResponse> response)
    {
        // Reads the top-level message key case-sensitively; a body that is not a JSON object makes
        // JObject.Parse throw, and ProcessResponse wraps that.
        throw new BusinessException(ExtractMessageFromResponse(response.Content));
    }

    /// <summary>
    /// A 204 yields an empty result with no notification type set.
    /// </summary>
    private static RestApiResponse<TResponse> HandleNoContent<TResponse>(RestResponse<TResponse> response) => new();

    private static RestApiResponse<TResponse> HandleSuccessResponse<TResponse>(RestResponse<TResponse> response)
    {
        var result = new RestApiResponse<TResponse>();
        // A body that starts as a PDF file does ("%PDF") is returned as raw bytes. TResponse must
        // then be byte[], or the cast throws InvalidCastException.
        if (response.Content.StartsWith("%PDF"))
        {
            byte[] bytes = response.RawBytes;
            result.Data.Add((TResponse)(object)bytes);
        }
        else if (response.Content.StartsWith("["))
        {
            // Only the first character decides: a body such as [{...},{...}] becomes several Data
            // items, while leading whitespace sends the same array down the single-object branch.
            var data = JsonConvert.DeserializeObject<List<TResponse>>(response.Content);
            result.Data.AddRange(data ?? throw new BusinessException("Empty data in Response"));
        }
        else
        {
            // Objects and bare JSON scalars both land here; a literal null body adds a default
            // value to Data.
            var data = JsonConvert.DeserializeObject<TResponse>(response.Content);
            result.Data.Add(data);
        }
        // Only the 200 path marks the result as a success.
        result.NotificationType = NotificationsEnum.Success;
        return result;

    }

    private static void HandleUnexpectedStatusCode<TResponse>(RestResponse<TResponse> response)
    {
        if (!string.IsNullOrEmpty(response.Content))
        {
            // The body is read as ErrorMesssageDTO and its message becomes the BusinessException
            // text.
            throw new BusinessException(JsonConvert.DeserializeObject<ErrorMesssageDTO>(response.Content).message);
        }
        else
        {
            // With no body, the status, request resource and RestSharp's transport error message
            // are folded into the text, for example when the request failed before any status
            // arrived.
            throw new Exception($"Unexpected status code {response.StatusCode} without content. " +
                $"Source: {response.Request?.Resource}.  " +
                $"Message: {response?.ErrorMessage}.");
        }
    }

    private static void HandleNotFoundStatusCode<TResponse>(RestResponse<TResponse> response)
    {
        if (!string.IsNullOrEmpty(response.Content))
        {
            throw new BusinessException(JsonConvert.DeserializeObject<ErrorMesssageDTO>(response.Content).message);
        }
        else
        {
            // An empty 404 body yields a plain Exception naming the resource rather than a
            // BusinessException.
            throw new Exception("Resource Not Found: " + response.Request?.Resource);
        }
    }

    private static string ExtractMessageFromResponse(string json)
    {
        var jsonObj = JObject.Parse(json);
        return (string)jsonObj["message"];
    }
}
