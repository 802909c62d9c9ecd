/*
 * A required UserId that object initializers cannot leave out.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class ResendForgotReq
{
    public required string UserId { get; set; }
}
