/*
 * Authenticates callers and turns each success into an IdentitySessionInfo, by three routes: a
 * password login checked against the injected IAuthenticateService, Basic credentials listed in
 * OwnSecurityOptions, and API keys also listed there. A Basic or API-key entry may carry a
 * RelationshipId. When GetUserByUserIdAsync resolves it, that user's profile, roles and
 * permissions are copied into the identity; otherwise a bare identity with only Login and Source
 * is returned. Token lookups, current-identity reads and account queries are passed straight to
 * IIdentityService or IAuthenticateService.
 */
using System.Text;
using BrataLix.Framework.IComponents.Security;
using BrataLix.Framework.IComponents.Security.Models;
using BrataLix.Framework.IComponents.Security.Settings;
using Microsoft.Extensions.Options;

namespace BrataLix.Framework.Components.Security.Own;

/// <inheritdoc />
public class OwnSecurityService : ISecurityService
{
    /// <summary>
    /// Security Settings
    /// </summary>
    private readonly OwnSecurityOptions _configuration;

    /// <summary>
    /// Handling the session identity of authorized users
    /// </summary>
    private readonly IIdentityService _identityService;

    /// <summary>
    /// Service to implement User Login operations. This service does not define any user store type or mechanism and instead relies on another service to return the user info for login operations.
    /// </summary>
    private readonly IAuthenticateService _authenticateService;

    /// <summary>
    /// The constructor
    /// </summary>
    /// <param name="configuration">Security Settings</param>
    /// <param name="identityService">Handling the session identity of authorized users</param>
    /// <param name="authenticateService">Service to implement User Login operations. This service does not define any user store type or mechanism and instead relies on another service to return the user info for login operations.</param>
    public OwnSecurityService(IOptions<OwnSecurityOptions> configuration,
        IIdentityService identityService,
        IAuthenticateService authenticateService)
    {
        // The options value is held for the instance's lifetime, and the Basic credential and API
        // key lists are read from it on every call.
        _configuration = configuration.Value;
        _identityService = identityService;
        _authenticateService = authenticateService;
    }

    /// <inheritdoc />
    public IdentitySessionInfo GetCurrentIdentityInfo()
    {
        return _identityService.GetUserIdentityInfo();
    }

    /// <inheritdoc />
    public virtual async Task<AuthenticationResult> LoginAsync(string username, string password, bool isBasicAuthentication = false)
    {
        // Basic logins skip the user store's active and password checks and are judged only
        // against the configured Basic credential list.
        if (isBasicAuthentication)
        {
            return await LoginBasicAsync(username, password);
        }

        var user = await _authenticateService.GetUserByLoginAsync(username);
        if (user == null)
        {
            return new AuthenticationResult() { ResultType = AuthenticationResultType.NotFound };
        }
        // An inactive user can still log in while a grace period runs. If GracePeriodLimit is one
        // hour ahead of DateTime.UtcNow, the NoActive return is skipped. With no limit, or a limit
        // in the past, login stops here. The limit is compared with UtcNow, so it is read as UTC.
        if (!user.Active)
        {
            if (!user.GracePeriodLimit.HasValue || DateTime.UtcNow > user.GracePeriodLimit.Value)
            {
                return new AuthenticationResult() { ResultType = AuthenticationResultType.NoActive };
            }
        }

        // The password is checked only after the existence and activity checks, so an unknown user
        // gets NotFound and an inactive one gets NoActive even when the password is wrong.
        if (!await _authenticateService.ValidatePassword(user, username, password))
        {
            return new AuthenticationResult() { ResultType = AuthenticationResultType.Incorrect };
        }

        // Roles is enumerated without a null check, so a null Roles throws here, while a null
        // Permissions simply leaves the identity's Permissions null.
        var identity = new IdentitySessionInfo
        {
            Id = user.Id,
            Login = username,
            FirstName = user.FirstName,
            Surname = user.Surname,
            Email = user.Email,
            IntegrationId = user.IntegrationId,
            MobileNumber = user.MobileNumber,
            Roles = user.Roles.ToArray(),
            Permissions = user.Permissions?.ToArray(),
            Source = IdentitySessionSource.User,
            EntityId = user.EntityId
        };
        return new AuthenticationResult() { Identity = identity, ResultType = AuthenticationResultType.Ok };
    }

    /// <summary>
    /// Log in using Basic authentication
    /// </summary>
    /// <param name="username">UserName</param>
    /// <param name="password">Password</param>
    /// <returns>Authentication Outcome</returns>
    protected virtual async Task<AuthenticationResult> LoginBasicAsync(string username, string password)
    {
        // A missing list, an unknown user name and a wrong password all return NotFound, so
        // callers cannot tell which check failed.
        if (_configuration.BasicAuthentication == null)
        {
            return new AuthenticationResult() { ResultType = AuthenticationResultType.NotFound };
        }

        // User names match case-insensitively, and if several entries share a name only the first
        // one is used.
        var basicCredentials = _configuration.BasicAuthentication.FirstOrDefault(b =>
            b.UserName.Equals(username, StringComparison.OrdinalIgnoreCase));
        if (basicCredentials == null)
        {
            return new AuthenticationResult() { ResultType = AuthenticationResultType.NotFound };
        }

        // The stored Password is Base64 of the UTF-8 password text and is compared ordinally, so
        // the comparison is case-sensitive. A value that is not valid Base64 makes
        // FromBase64String throw FormatException.
        byte[] data = Convert.FromBase64String(basicCredentials.Password);
        var credentialsDecoded = Encoding.UTF8.GetString(data);
        if (credentialsDecoded != password)
        {
            return new AuthenticationResult() { ResultType = AuthenticationResultType.NotFound };
        }

        var identityBasicUser = new AuthenticationResult()
        {
            Identity = new IdentitySessionInfo
            {
                Login = username,
                Source = IdentitySessionSource.Basic
            },
            ResultType = AuthenticationResultType.Ok
        };
        // Without a RelationshipId the identity carries only Login and Source Basic, with no Id,
        // roles or permissions.
        if (string.IsNullOrWhiteSpace(basicCredentials.RelationshipId))
        {
            return identityBasicUser;
        }

        var user = await _authenticateService.GetUserByUserIdAsync(basicCredentials.RelationshipId);
        if (user == null)
        {
            // A RelationshipId that matches no user falls back to the bare identity instead of
            // failing the login.
            return identityBasicUser;
        }

        // Login stays the Basic user name rather than the linked account's own login.
        var identity = new IdentitySessionInfo
        {
            Id = user.Id,
            Login = username,
            FirstName = user.FirstName,
            Surname = user.Surname,
            Email = user.Email,
            IntegrationId = user.IntegrationId,
            MobileNumber = user.MobileNumber,
            Roles = user.Roles.ToArray(),
            Permissions = user.Permissions?.ToArray(),
            Source = IdentitySessionSource.Basic,
            EntityId = user.EntityId
        };

        return new AuthenticationResult() { Identity = identity, ResultType = AuthenticationResultType.Ok };
    }

    /// <inheritdoc />
    public virtual async Task<AuthenticationResult> GetIdentityInfoByTokenAsync(string token)
    {
        // Token validation is passed on in full, and the result type, including any failure, comes
        // from IIdentityService.
        return await _identityService.GetUserIdentityInfoByTokenAsync(token);
    }

    /// <inheritdoc />
    public virtual async Task<IdentitySessionInfo?> GetIdentityInfoByApiKeyAsync(string apiKey)
    {
        // With no configured key list every key is rejected by returning null.
        if (_configuration.AuthorizedApiKeys == null)
        {
            return null;
        }

        // Keys are compared with ordinal, case-sensitive equality, and the first matching entry
        // wins.
        var apiKeyFound = _configuration.AuthorizedApiKeys.FirstOrDefault(a => a.ApiKey == apiKey);
        if (apiKeyFound == null)
        {
            return null;
        }

        // Login takes the key entry's Name, since an API key comes with no user name.
        var identityApiKey = new IdentitySessionInfo
        {
            Login = apiKeyFound.Name,
            Source = IdentitySessionSource.ApiKey
        };
        if (string.IsNullOrWhiteSpace(apiKeyFound.RelationshipId))
        {
            return identityApiKey;
        }
        var user = await _authenticateService.GetUserByUserIdAsync(apiKeyFound.RelationshipId);
        if (user == null)
        {
            // A linked user that cannot be found falls back to the bare key identity rather than
            // to null.
            return identityApiKey;
        }

        // Login stays the key's Name even when a linked user is found, and the user's roles and
        // permissions are copied as in LoginAsync.
        var identity = new IdentitySessionInfo
        {
            Id = user.Id,
            Login = apiKeyFound.Name,
            FirstName = user.FirstName,
            Surname = user.Surname,
            Email = user.Email,
            IntegrationId = user.IntegrationId,
            MobileNumber = user.MobileNumber,
            Roles = user.Roles.ToArray(),
            Permissions = user.Permissions?.ToArray(),
            Source = IdentitySessionSource.ApiKey,
            EntityId = user.EntityId
        };

        return identity;
    }

    /// <inheritdoc />
    public virtual async Task<AccountInfo?> GetAccountInfoByEmailAsync(string email)
    {
        return await _authenticateService.GetUserByEmailAsync(email);
    }

    /// <inheritdoc />
    public virtual async Task<AccountInfo?> GetAccountInfoByIdAsync(string userId)
    {
        return await _authenticateService.GetUserByUserIdAsync(userId);
    }

    /// <inheritdoc />
    public virtual async Task<AccountInfo?> GetAccountInfoByIntegrationIdAsync(string integrationId)
    {
        return await _authenticateService.GetUserByIntegrationIdAsync(integrationId);
    }
}
