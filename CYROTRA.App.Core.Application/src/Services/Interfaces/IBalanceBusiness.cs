/*
 * Fetches an account's balance as either a postpaid or a prepaid balance DTO.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.Application.Services.Interfaces;

public interface IBalanceBusiness
{
    Task<PostpaidBalanceDto> GetBalancePostpaid(string account);
    Task<PrepaidBalanceDto> GetBalancePrepaid(string account);
}
