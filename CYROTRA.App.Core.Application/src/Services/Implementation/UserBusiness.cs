/*
 * Validates the fields of the login, registration, profile, password and two-factor forms, and
 * sends the matching account requests through the apiClient inherited from BasePhoneBusiness. Each
 * Validate method returns null when the value passes or an error message when it fails. Because
 * the checks are chained with ??, the first failing check supplies the message. The IsValid
 * methods return true only when every check they combine returns null. Login stores the returned
 * access token as the client's bearer token and in SessionInfo.Token, so later calls on that
 * client carry it, and UpdateUserInfo replaces that bearer token with the one the account update
 * returns.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.Application.Utils;
using CYROTRA.App.Core.Domain.DataInterfaces;
using CYROTRA.App.Core.DTOs;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Core.DTOs.Responses;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Core.Shared.SesionManager;

using Microsoft.Extensions.Configuration;

namespace CYROTRA.App.Core.Application.Services.Implementation;

public sealed class UserBusiness : BasePhoneBusiness, IUserBusiness
{

    // Constants for error messages
    private static string INVALID_PASSWORD = "La contraseña debe contener mínimo 8 caracteres, una letra mayúscula y una letra minúscula.";
    private static string INVALID_REPASSWORD = "Las contraseñas deben coincidir.";
    private static string INVALID_EMAIL = "Email incorrecto.";
    /// <summary>
    /// Requires at least 8 characters with one lowercase and one uppercase letter anywhere in the
    /// string; any other characters are allowed.
    /// </summary>
    private static string PASSWORD_REGEX = @"^(?=.*[a-z])(?=.*[A-Z])(.{8,})$";
    /// <summary>
    /// The address must end in a dot followed by a last label of 2 to 4 word characters or hyphens.
    /// An address ending in .company is therefore rejected, because that label is 7 characters
    /// long.
    /// </summary>
    private static string EMAIL_REGEX = @"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$";

    public UserBusiness(IApiClient apiClient, IConfiguration configuration, ISessionManager sessionManager) : base(apiClient, configuration)
    {
    }

    public string? ValidateEmail(string field)
    {
        // The regex check runs only when RequiredField returns null, so an empty field reports the
        // required-field message instead of INVALID_EMAIL.
        return Validator.RequiredField(field)
               ?? Validator.ValidateRegex(field, EMAIL_REGEX, INVALID_EMAIL);
    }

    public string? ValidateName(string field) => Validator.RequiredField(field);

    public string? ValidatePassword(string field)
    {
        return Validator.RequiredField(field)
               ?? Validator.ValidateRegex(field, PASSWORD_REGEX, INVALID_PASSWORD);
    }

    /// <summary>
    /// The user name is validated as an email address, so a login passes only with an email-shaped
    /// user name and a password that meets the registration rules.
    /// </summary>
    public bool IsValidLogin(string userName, string password)
    {
        return ValidateEmail(userName) == null && ValidatePassword(password) == null;
    }

    public string? ValidateDocument(string field)
    {
        return Validator.RequiredField(field);
    }

    public string? ValidateRePassword(string password, string rePassword)
    {
        // The first argument is checked against the password rules before the two values are
        // compared, so a weak password reports the password message rather than a mismatch.
        return ValidatePassword(password) ??
               Validator.ValidateEqual(password, rePassword, INVALID_REPASSWORD);
    }

    public bool IsValidRegister(string name, string password, string email, string document, string rePassword, string phone)
    {
        // Here ValidateRePassword receives rePassword first, so the password rules are applied to
        // the repeated entry, and the equality check then ties it to password.
        return ValidateEmail(email) == null
               && ValidatePassword(password) == null
               && ValidateRePassword(rePassword, password) == null
               && ValidateName(name) == null
               && ValidateDocument(document) == null
               && ValidatePhone(phone) == null;
    }

    public bool IsValidProfile(string name, string phone)
    {
        return ValidateName(name) == null && ValidatePhone(phone) == null;
    }

    public async Task<LoginResponse> Login(string userName, string password, string deviceType, string tokenID)
    {

        LoginRequest request = new LoginRequest(userName, password, deviceType, tokenID);
        // First throws if the response Data holds no items.
        LoginResponse loginResponse = (await apiClient.Post<LoginRequest, LoginResponse>("/auth/login", request, true)).Data.First();

        // A response is treated as a failed login only when both the token is null and the expiry
        // is 0. A null token with a nonzero expiry passes through, and the bearer token is then
        // set to an empty string.
        if (loginResponse.AccessToken == null && loginResponse.ExpireIn == 0)
        {
            loginResponse.Registered = true;
            throw new AuthenticationException("Incorrect Login");
        }

        // Later requests on the shared apiClient send this token. SessionInfo.Token keeps a copy
        // for the rest of the session.
        apiClient.BearerToken = loginResponse.AccessToken ?? string.Empty;

        SessionInfo.Token = loginResponse.AccessToken ?? string.Empty;
        return loginResponse;
    }

    public async Task Register(RegisterUserRequest userRequest)
    {
        await apiClient.Post<RegisterUserRequest, RegisterResponse>("/auth/register", userRequest);
    }

    public string? ValidateActivationCode(string field) => Validator.RequiredField(field);

    public bool IsValidActivation(string activationCode)
    {
        return ValidateActivationCode(activationCode) == null;
    }

    public async Task ActivateCode(string code, string email)
    {
        ActivateReq activation = new ActivateReq(code, email);
        await apiClient.Post<ActivateReq, string>("/auth/activate", activation);
    }

    public async Task ForgotPassword(string email)
    {
        ForgotReq forgotPass = new ForgotReq(email);
        await apiClient.Post<ForgotReq, string>("/auth/forgot", forgotPass);
    }

    public bool IsValidForgotPassword(string email)
    {
        return ValidateEmail(email) == null;
    }

    public async Task<UserInfoResponse> GetUserInfo()
    {
        // A response with no items throws. A null or empty name, surname, mobile number or Address
        // property becomes an empty string, while Email is copied as it is.
        var userInfoResponse = (await apiClient.Get<IdentitySessionInfo>("/auth/userinfo", new Dictionary<string, string>())).Data.FirstOrDefault() ?? throw new Exception("No se pudo cargar la información del perfil");
        return new UserInfoResponse
        {
            Email = userInfoResponse.Email,
            FirstName = !string.IsNullOrEmpty(userInfoResponse.FirstName) ? userInfoResponse.FirstName : string.Empty,
            SurName = !string.IsNullOrEmpty(userInfoResponse.Surname) ? userInfoResponse.Surname : string.Empty,
            Address = !string.IsNullOrEmpty(userInfoResponse.Properties.GetValueOrDefault("Address")) ? userInfoResponse.Properties.GetValueOrDefault("Address") : string.Empty,
            MobileNumber = !string.IsNullOrEmpty(userInfoResponse.MobileNumber) ? userInfoResponse.MobileNumber : string.Empty
        };

    }

    public async Task UpdateUserInfo(UserInfoUpdateReq userInfo)
    {
        var response = await apiClient.Put<UserInfoUpdateReq, LoginResponse>("/account", userInfo);
        // The account update returns a new token, which replaces the bearer token. First throws if
        // the response is empty.
        apiClient.BearerToken = response.Data.First().AccessToken;
    }

    public async Task DeleteUser()
    {
        await apiClient.Delete("/account", new Dictionary<string, string>());
    }

    public bool IsValidChangePassword(string oldPassword, string newPassword, string confirmPassword)
    {
        // The old password must also meet the current password rules, so an old password that does
        // not meet them makes this check fail.
        return ValidatePassword(newPassword) == null
               && ValidatePassword(oldPassword) == null
               && ValidateRePassword(confirmPassword, newPassword) == null;
    }

    public async Task ChangePassword(string oldPassword, string newPassword, string userEmail)
    {
        SetPasswordReq setPasswordReq = new SetPasswordReq
        {
            PasswordCurrent = oldPassword,
            PasswordNew = newPassword,
            UserEmail = userEmail
        };

        await apiClient.Post<SetPasswordReq, string>("/auth/set-password", setPasswordReq);
    }

    public async Task ValidateTwoFactorAuthentication(string otp, string tokenId)
    {
        TwoFactorDto twoFactor = new TwoFactorDto
        {
            Otp = otp,
            tokenID = tokenId
        };

        await apiClient.Post<TwoFactorDto, string>("/auth/validate-OTP", twoFactor);
    }

    public async Task SendTwoFactorAuthentication(string tokenId)
    {
        // The token id is sent as a request header named tokenId.
        Dictionary<string, string> headers = new Dictionary<string, string> { { "tokenId", tokenId } };
        await apiClient.Get<string>("/auth/send-OTP", headers);
    }

    public string ValidateOTP(string field) => Validator.RequiredField(field);

    public bool IsValid2FA(string otp)
    {
        return ValidateOTP(otp) == null;
    }

    public async Task UpdateToken(string deviceType, string oldToken, string newToken)
    {
        UpdateTokenReq updateToken = new UpdateTokenReq
        {
            DeviceType = deviceType,
            OldToken = oldToken,
            NewToken = newToken
        };
        await apiClient.Post<UpdateTokenReq, string>("/auth/update-token", updateToken);
    }
}
