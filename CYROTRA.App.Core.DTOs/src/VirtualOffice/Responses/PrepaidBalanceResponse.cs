/*
 * Same AccountBalance property name as the postpaid response, but it holds a PrepaidBalanceDto.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class PrepaidBalanceResponse : BaseResponse
    {
        public PrepaidBalanceDto AccountBalance { get; set; }
    }
}
