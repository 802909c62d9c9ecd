/*
 * Carries one device token, serialized under the name tokenID.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class AddDeviceTrusted
{
    public string tokenID { get; set; }
}
