/*
 * Success and Message plus one ValidatedSupplyDto, null until set.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class ValidatedSupplyResponse : BaseResponse
    {
        public ValidatedSupplyDto ValidatedSupply { get; set; }
    }
}
