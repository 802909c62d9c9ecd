/*
 * Lists accounts, renames an account by alias and applies an advance to an account, and offers
 * nullable-message validators and boolean checks for recharge, alias and advance values, the
 * advance being checked against a balance.
 */
using CYROTRA.App.Core.DTOs.Common;

namespace CYROTRA.App.Core.Application.Services.Interfaces;

public interface IAccountBusiness
{
    Task<List<AccountDto>> GetAccounts();

    Task UpdateAccountAlias(string account, string alias);

    Task UseAdvance(decimal advanceValue, string accountId);

    string? ValidateRechargeValue(decimal rechargeValue);

    string? ValidateAlias(string alias);

    string? ValidateUseAdvanceValue(decimal useAddvanceValue, decimal balance);

    bool IsValidateUseAdvanceValue(decimal useAddvanceValue, decimal balance);

    bool IsValidRechargeValue(decimal rechargeValue);
}
