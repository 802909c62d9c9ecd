/*
 * Email for a forgotten-password request, set by the constructor.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class ForgotReq
{
    public string Email { get; set; }

    public ForgotReq(string email)
    {
        Email = email;
    }
}
