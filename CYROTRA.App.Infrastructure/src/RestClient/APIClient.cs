/*
 * Wraps a RestSharp client so callers send typed JSON requests and get a RestApiResponse back.
 * Every verb method funnels into SendAsync, which builds the URL, adds query or path values, a
 * JSON body and a bearer header, runs the request and hands the reply to ProcessResponse.
 * ProcessResponse maps the status: 200 and 204 are parsed into Data, 401 and 403 return without
 * throwing, and every other code throws. The bearer token lives in one field shared by all calls
 * on the instance.
 */
using System.Net;
using CYROTRA.App.Core.Domain.DataInterfaces;
using CYROTRA.App.Infrastructure.Shared.Enums;
using CYROTRA.App.Core.Domain.Models;
using CYROTRA.App.Core.DTOs;
using CYROTRA.App.Core.Shared;
using SesionManager = CYROTRA.App.Core.Shared.SesionManager;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using RestSharp;

namespace CYROTRA.App.Infrastructure.RestClient;

/// <summary>
/// REST API client wrapper.
/// </summary>
public sealed class ApiClient : IApiClient
{
    /// <summary>
    /// Must be set before any request, because SendAsync throws ArgumentNullException while it is
    /// null.
    /// </summary>
    public string BaseUrl { private get; set; }
    public string BearerToken
    {
        set => _bearerToken = value;
    }

    // ———————— HTTP verbs ————————
    public Task<RestApiResponse<TReceive>> Get<TReceive>(
        string url,
        IDictionary<string, string> parameters) =>
        SendAsync<object, TReceive>(Method.Get, url, null, parameters, null);

    public Task<RestApiResponse<TReceive>> Post<TSend, TReceive>(
        string url,
        TSend body,
        bool? isLogin = null) =>
        SendAsync<TSend, TReceive>(Method.Post, url, body, null, isLogin);

    public Task<RestApiResponse<TReceive>> Put<TSend, TReceive>(
        string url,
        TSend body) =>
        SendAsync<TSend, TReceive>(Method.Put, url, body, null, null);

    public Task<RestApiResponse<TReceive>> Delete<TSend, TReceive>(
        string url,
        TSend body) =>
        SendAsync<TSend, TReceive>(Method.Delete, url, body, null, null);

    /// <summary>
    /// The reply is discarded, but 404, 409 and other unhandled codes still throw from
    /// ProcessResponse.
    /// </summary>
    public Task Delete(string url, IDictionary<string, string> parameters) =>
        SendAsync<object, string>(Method.Delete, url, null, parameters, null);

    // ———————— core send ————————
    private async Task<RestApiResponse<TReceive>> SendAsync<TSend, TReceive>(
        Method httpMethod,
        string url,
        TSend? body = default,
        IDictionary<string, string>? queryParams = null,
        bool? isLogin = null)
    {
        ArgumentNullException.ThrowIfNull(BaseUrl);

        // This is plain string concatenation, so the slash between BaseUrl and url must come from
        // one of the two.
        var request = new RestRequest(new Uri(BaseUrl + url), httpMethod);

        // In the path branch the keys are ignored: if any value contains '/', all values are
        // appended in dictionary order, so {a:"1/2", b:"3"} adds "/1/2/3".
        if (queryParams?.Any() == true)
        {
            // If the caller supplied ID strings with “/”, treat them as path segments
            if (queryParams.Values.Any(v => v.Contains('/')))
                request.Resource += "/" + string.Join('/', queryParams.Values);
            else
                foreach (var (k, v) in queryParams)
                    request.AddQueryParameter(k, v);
        }

        // A GET never carries a body, even if one is passed.
        if (body is not null && httpMethod != Method.Get)
            request.AddJsonBody((object)body);

        // auth header
        if (!string.IsNullOrWhiteSpace(SesionManager.SessionInfo.Token))
            _bearerToken = SesionManager.SessionInfo.Token;

        // A non-blank session token overwrites the field just above, so it is reused on later
        // calls. The header is left off only when neither source has a value.
        if (!string.IsNullOrWhiteSpace(_bearerToken))
            request.AddHeader("Authorization", "Bearer " + _bearerToken);

        var response = await _client.ExecuteAsync(request);
        _logger.LogDebug("HTTP {Method} {Url} → {Status}",
                         httpMethod, request.Resource, response.StatusCode);

        return ProcessResponse<TReceive>(response, isLogin);
    }

    // ———————— response handling ————————
    private RestApiResponse<TResponse> ProcessResponse<TResponse>(
        RestResponse response,
        bool? isLogin = null)
    {
        // For login calls the body is logged as "[redacted]". Otherwise at most 300 characters are
        // logged.
        _logger.LogInformation("Status {Status}: {Content}",
                               response.StatusCode,
                               isLogin == true ? "[redacted]"
                                               : Truncate(response.Content, 300));

        // Only 200 and 204 count as success. Other 2xx codes such as 201 fall to default and
        // throw.
        switch (response.StatusCode)
        {
            case HttpStatusCode.OK:
            case HttpStatusCode.NoContent:
                return HandleSuccess<TResponse>(response);

            case HttpStatusCode.Unauthorized:
            case HttpStatusCode.Forbidden:
                return HandleUnauthorized<TResponse>(response, isLogin);

            case HttpStatusCode.Conflict:
                ThrowBusiness(response);
                break;

            case HttpStatusCode.NotFound:
                ThrowNotFound(response);
                break;

            default:
                ThrowUnexpected(response);
                break;
        }

        // will never reach here (keeps compiler happy)
        return null!;
    }

    private RestApiResponse<T> HandleSuccess<T>(RestResponse response)
    {
        var api = new RestApiResponse<T> { NotificationType = NotificationsEnum.Success };
        // Blank content, as with 204, yields a success with no Data items.
        if (string.IsNullOrWhiteSpace(response.Content))
            return api;

        // Branch order matters: the PDF test runs first, so a reply that starts as a PDF file
        // does ("%PDF") is taken as raw bytes.
        switch (true)
        {
            case true when response.Content.StartsWith("%PDF", StringComparison.Ordinal):
                // RawBytes is boxed and cast to T, so this branch only succeeds when T is byte[].
                // Any other T throws InvalidCastException.
                api.Data.Add((T)(object)response.RawBytes!);
                break;

            // A JSON array fills Data with every element. Any other content is read as one T.
            case true when response.Content.StartsWith('['):
                api.Data.AddRange(
                    JsonConvert.DeserializeObject<List<T>>(response.Content)!);
                break;

            default:
                api.Data.Add(JsonConvert.DeserializeObject<T>(response.Content)!);
                break;
        }
        return api;
    }

    private RestApiResponse<T> HandleUnauthorized<T>(
        RestResponse response,
        bool? isLogin)
    {
        var api = new RestApiResponse<T>();
        // The 401/403 body is parsed into T only for login calls, so the caller can read it.
        // NotificationType keeps its default.
        if (isLogin == true && !string.IsNullOrEmpty(response.Content))
        {
            api.Data.Add(JsonConvert.DeserializeObject<T>(response.Content)!);
        }

        _logger.LogWarning("Unauthorized/Forbidden: {@Content}", response.Content);
        return api;
    }

    /// <summary>
    /// Null content gives a fixed message. Otherwise the error JSON's message field is used, or
    /// "Unknown error" if it is absent.
    /// </summary>
    private static void ThrowBusiness(RestResponse response) =>
        throw new BusinessException(response.Content is null
                       ? "Error (409 Conflict)"
                       : ExtractMessage(response.Content));

    private static void ThrowNotFound(RestResponse response) =>
        throw new BusinessException($"Resource not found: {response.Request.Resource}");

    private static void ThrowUnexpected(RestResponse response) =>
        throw new Exception(
            $"Unexpected status {response.StatusCode}: {response.Content}");

    // ———————— small helpers ————————
    private static string ExtractMessage(string json) =>
        JsonConvert.DeserializeObject<ErrorMesssageDTO>(json)?.message ?? "Unknown error";

    /// <summary>
    /// For example, a 500-character body becomes its first 300 characters plus "...". Null or empty
    /// input gives an empty string.
    /// </summary>
    private static string Truncate(string? value, int max) =>
        string.IsNullOrEmpty(value) ? string.Empty
                                    : (value.Length <= max ? value
                                                            : value[..max] + "...");

    // ———————— ctor / fields ————————
    private readonly IRestClient _client;
    private readonly ILogger<ApiClient> _logger;
    /// <summary>
    /// This is set through BearerToken or from the session token in SendAsync, and is shared by
    /// every request on this instance.
    /// </summary>
    private string? _bearerToken;

    public ApiClient(IRestClient restClient, ILogger<ApiClient> logger)
    {
        _client = restClient;
        _logger = logger;
    }
}
