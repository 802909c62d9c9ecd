/*
 * A user's email, first name, surname and mobile number, plus extra string properties in a map
 * that starts empty.
 */
namespace CYROTRA.App.Core.DTOs.Responses;

public class IdentitySessionInfo
{
    public string Email { get; set; }
    public string FirstName { get; set; }
    public string Surname { get; set; }
    public string MobileNumber { get; set; }
    public Dictionary<string, string> Properties { get; set; } = new();
}
