/*
 * Token response read with Newtonsoft.Json, whose JsonProperty attributes map snake_case keys such
 * as access_token and expire_in onto these properties.
 */
using Newtonsoft.Json;

namespace CYROTRA.App.Core.DTOs.Responses;

public class LoginResponse
{
    [JsonProperty("token_type")]
    public required string TokenType { get; set; }

    [JsonProperty("access_token")]
    public required string AccessToken { get; set; }

    [JsonProperty("expire_in")]
    public int ExpireIn { get; set; }

    [JsonProperty("registered")]
    public bool Registered { get; set; }
}
