/*
 * A user's email together with the current and new password.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class SetPasswordReq
{
    public string UserEmail { get; set; }
    public string PasswordCurrent { get; set; }
    public string PasswordNew { get; set; }
}
