/*
 * Binds the "Security" configuration section to OwnSecurityOptions and registers
 * OwnSecurityService as the transient ISecurityService, returning the collection so calls can be
 * chained.
 */
using BrataLix.Framework.Components.Security.Own;
using BrataLix.Framework.IComponents.Security;
using BrataLix.Framework.IComponents.Security.Settings;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BrataLix.Framework.Components.Security;

public static class DependencyInjection
{
    public static IServiceCollection AddOwnSecurity(this IServiceCollection services,
        IConfiguration configuration)
    {
        services.Configure<OwnSecurityOptions>(configuration.GetSection("Security"));
        // OwnSecurityService also needs IIdentityService and IAuthenticateService, which this
        // method does not register.
        services.AddTransient<ISecurityService, OwnSecurityService>();
        return services;
    }
}
