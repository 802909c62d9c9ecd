/*
 * DeviceType together with an old and a new token string.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class UpdateTokenReq
{
    public string DeviceType { get; set; }
    public string OldToken { get; set; }
    public string NewToken { get; set; }
}
