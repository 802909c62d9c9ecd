/*
 * Success and Message plus one PostpaidBalanceDto exposed as AccountBalance.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class PostpaidBalanceResponse : BaseResponse
    {
        public PostpaidBalanceDto AccountBalance { get; set; }
    }
}
