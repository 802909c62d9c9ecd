/*
 * Holds a single Token string.
 */
namespace CYROTRA.App.Core.DTOs.Transport;

public class RegisterDto
{
    public string Token { get; set; }
}
