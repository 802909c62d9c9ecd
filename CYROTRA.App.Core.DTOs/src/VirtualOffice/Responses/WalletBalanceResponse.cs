/*
 * Success and Message plus one WalletBalanceDto, null until set.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class WalletBalanceResponse : BaseResponse
    {
        public WalletBalanceDto WalletBalance { get; set; }
    }
}
