/*
 * Registration data set all at once by the constructor. Two parameter names differ from their
 * properties: rePassword fills ConfirmPassword and document fills IdentificationId. Callers must
 * pass arguments in the declared order of name, email, password, rePassword, document, phone and
 * tokenDevice.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class RegisterUserRequest
{
    public string Name { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public string ConfirmPassword { get; set; }
    public string IdentificationId { get; set; }
    public string Phone { get; set; }
    public string TokenDevice { get; set; }

    public RegisterUserRequest(string name, string email, string password, string rePassword, string document, string phone, string tokenDevice)
    {
        Name = name;
        Email = email;
        Password = password;
        ConfirmPassword = rePassword;
        IdentificationId = document;
        Phone = phone;
        TokenDevice = tokenDevice;
    }
}
