/*
 * An Email paired with a Token string.
 */
namespace CYROTRA.App.Core.DTOs.Responses;

public class RegisterResponse
{
    public string Email { get; set; }
    public string Token { get; set; }
}
