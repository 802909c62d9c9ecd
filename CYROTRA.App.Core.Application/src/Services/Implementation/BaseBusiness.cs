/*
 * Shared base for the business classes: it checks and keeps the API client and points it at the
 * gateway before any subclass makes a call.
 */
using CYROTRA.App.Core.Domain.DataInterfaces;
using CYROTRA.App.Core.Shared;
using SesionManager = CYROTRA.App.Core.Shared.SesionManager;
using Microsoft.Extensions.Configuration;

namespace CYROTRA.App.Core.Application.Services.Implementation
{
    public abstract class BaseBusiness
    {
        protected readonly IApiClient apiClient;
        protected BaseBusiness(IApiClient apiClient, IConfiguration configuration)
        {
            this.apiClient = apiClient ??
                             throw new ArgumentNullException(nameof(apiClient));

            // A missing ApiGatewayBaseUrl key stops construction, so no business object exists
            // without a base URL.
            var baseUrl = configuration["ApiGatewayBaseUrl"] ??
                          throw new InvalidOperationException("ApiGatewayBaseUrl missing");


            this.apiClient.BaseUrl = baseUrl;

            // The session token is read once, here, when the object is built.
            this.apiClient.BearerToken = SesionManager.SessionInfo.Token;
        }
    }
}
