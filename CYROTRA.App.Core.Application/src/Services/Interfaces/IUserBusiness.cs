/*
 * Defines the user account flow that UserBusiness implements: field validators that return a
 * nullable message, boolean form checks that combine them, and async calls for login, sending and
 * validating two-factor codes, reading and updating the profile, deleting the account,
 * registration, activation, password reset and change, and updating the device token. In the
 * implementation, Login throws on a failed login and keeps the returned token for later calls on
 * the same client.
 */
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Core.DTOs.Responses;
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.Application.Services.Interfaces;

public interface IUserBusiness : IPhoneBusiness
{
    string? ValidateEmail(string field);

    string? ValidateName(string field);

    string? ValidateActivationCode(string field);

    string? ValidateOTP(string field);
    string? ValidateDocument(string field);

    string? ValidatePassword(string field);

    string? ValidateRePassword(string password, string rePassword);

    bool IsValidLogin(string userName, string password);

    bool IsValidActivation(string activationCode);

    bool IsValidProfile(string name, string phone);

    bool IsValidForgotPassword(string email);

    Task<LoginResponse> Login(string userName, string password, string deviceType, string tokenID);
    Task ValidateTwoFactorAuthentication(string otp, string tokenId);
    Task SendTwoFactorAuthentication(string tokenId);
    Task<UserInfoResponse> GetUserInfo();
    Task UpdateUserInfo(UserInfoUpdateReq userInfo);
    Task DeleteUser();
    Task Register(RegisterUserRequest userRequest);
    Task ActivateCode(string code, string email);

    Task ForgotPassword(string email);

    /// <summary>
    /// The argument order differs from the validators: password comes before email, and rePassword
    /// comes after document.
    /// </summary>
    bool IsValidRegister(string name, string password, string email, string document, string rePassword, string phone);

    bool IsValidChangePassword(string oldPassword, string newPassword, string confirmPassword);

    bool IsValid2FA(string otp);

    Task ChangePassword(string oldPassword, string newPassword, string userEmail);
    Task UpdateToken(string deviceType, string oldToken, string newToken);
}
