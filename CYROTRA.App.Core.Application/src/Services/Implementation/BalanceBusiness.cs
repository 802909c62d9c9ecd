/*
 * Fetches the postpaid or prepaid balance of one account. Both methods send the account as a query
 * parameter and return the first item of the response data.
 */
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.DTOs.Transport;
using CYROTRA.App.Core.Domain.DataInterfaces;
using Microsoft.Extensions.Configuration;

namespace CYROTRA.App.Core.Application.Services.Implementation
{
    public sealed class BalanceBusiness(IApiClient apiClient, IConfiguration configuration) : BaseBusiness(apiClient, configuration), IBalanceBusiness
    {
        public async Task<PostpaidBalanceDto> GetBalancePostpaid(string account)
        {
            // The null-forgiving operator only silences the compiler; a null account is still
            // stored in the dictionary as the value.
            var queryParameters = new Dictionary<string, string>
            {
                { "account",  account! }
            };

            var result = await base.apiClient.Get<PostpaidBalanceDto>("/customer/postpaid-balance", queryParameters);

            // First throws InvalidOperationException when the response holds no items, so a
            // missing balance shows up as an exception, not as null.
            return result.Data.First();
        }

        public async Task<PrepaidBalanceDto> GetBalancePrepaid(string account)
        {
            var queryParameters = new Dictionary<string, string>
            {
                { "account",  account! }
            };

            var result = await base.apiClient.Get<PrepaidBalanceDto>("/customer/prepaid-balance", queryParameters);

            return result.Data.First();
        }
    }
}
