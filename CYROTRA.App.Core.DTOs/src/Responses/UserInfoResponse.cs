/*
 * User profile holding names, email, mobile number and address.
 */
namespace CYROTRA.App.Core.DTOs.Responses;

public class UserInfoResponse
{
    public string FirstName { get; set; }
    public string SurName { get; set; }
    public string Email { get; set; }
    public string MobileNumber { get; set; }
    public string Address { get; set; }
}
