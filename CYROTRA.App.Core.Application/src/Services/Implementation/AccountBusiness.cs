/*
 * Handles the signed-in customer's accounts: it lists them, spends an advance on an account and
 * changes an account's alias. It also checks amounts and aliases before those calls are made. Each
 * remote call goes through the apiClient that BaseBusiness set up with the gateway URL and session
 * token. Each Validate method returns a message string or null. The matching Is... method turns
 * that into a bool, so a form can show the message or just allow or block an action.
 */
using CYROTRA.App.Core.Application.Mapping;
using CYROTRA.App.Core.Application.Services.Interfaces;
using CYROTRA.App.Core.Application.Utils;
using CYROTRA.App.Core.DTOs.Common;
using CYROTRA.App.Core.DTOs.Requests;
using CYROTRA.App.Core.Domain.DataInterfaces;
using CYROTRA.App.Core.Domain.Models;
using CYROTRA.App.Core.Shared;
using Microsoft.Extensions.Configuration;

namespace CYROTRA.App.Core.Application.Services.Implementation
{
    public class AccountBusiness : BaseBusiness, IAccountBusiness
    {
        /// <summary>
        /// Returned for any amount below 1, so fractions such as 0.5 get it as well as zero.
        /// </summary>
        static string MIN_LIMIT = "El monto no puede ser 0";
        static string USE_ADVANCE_LIMIT = "El monto a utilizar debe ser menor o igual al anticipo disponible";

        public AccountBusiness(IApiClient apiClient, IConfiguration configuration) : base(apiClient, configuration) { }

        public async Task<List<AccountDto>> GetAccounts()
        {
            var result = await apiClient.Get<AccountDto>("/customer/accounts", new Dictionary<string, string> { });

            // The accounts are sorted by SupplyId, so callers get the same order whatever order
            // the API uses.
            return result.Data.OrderBy(a => a.SupplyId).ToList();
        }

        public async Task UseAdvance(decimal advanceValue, string accountId)
        {
            var request = new UseAdvanceReq
            {
                Account = accountId,
                Amount = advanceValue
            };

            // The response is typed as string and not read, so success is only the call finishing
            // without an exception.
            await apiClient.Post<UseAdvanceReq, string>($"/payment/use-advance", request);
        }
        public bool IsValidateUseAdvanceValue(decimal useAddvanceValue, decimal balance)
        {
            // The balance is the advance the amount is checked against; the result is true only
            // when both the minimum and the upper bound pass.
            return ValidateUseAdvanceValue(useAddvanceValue, balance) == null;
        }
        public bool IsValidRechargeValue(decimal rechargeValue)
        {
            return ValidateRechargeValue(rechargeValue) == null;
        }

        public string? ValidateRechargeValue(decimal rechargeValue)
        {
            return rechargeValue < 1 ? MIN_LIMIT : null;
        }
        public string? ValidateUseAdvanceValue(decimal useAddvanceValue, decimal advance)
        {
            // The minimum is checked first, so 0 with an advance of 0 gives MIN_LIMIT. With an
            // advance of 100, 150 gives USE_ADVANCE_LIMIT and 100 passes, because the bound is
            // inclusive.
            return useAddvanceValue < 1 ? MIN_LIMIT :
                useAddvanceValue > advance ? USE_ADVANCE_LIMIT : null;
        }

        public async Task UpdateAccountAlias(string account, string alias)
        {
            var request = new UpdateAliasReq{
                Account = account,
                Alias = alias
            };

            await apiClient.Put<UpdateAliasReq, string>($"/customer/update-alias", request);
        }

        public string? ValidateAlias(string alias)
        {
            return Validator.RequiredField(alias);
        }
    }
}
