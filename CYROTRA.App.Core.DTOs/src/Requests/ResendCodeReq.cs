/*
 * A required UserId, which every object initializer must set.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class ResendCodeReq
{
    public required string UserId { get; set; }
}
