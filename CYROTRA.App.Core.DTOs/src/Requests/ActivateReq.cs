/*
 * Activation code and email, both set through the only constructor.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class ActivateReq
{
    public string Code { get; set; }
    public string Email { get; set; }

    public ActivateReq(string code, string email)
    {
        Code = code;
        Email = email;
    }
}
