/*
 * OTP code with a tokenID that starts as "token".
 */
namespace CYROTRA.App.Core.DTOs.Transport;

public class TwoFactorDto
{
    public string Otp { get; set; }
    public string tokenID { get; set; } = "token";
}
