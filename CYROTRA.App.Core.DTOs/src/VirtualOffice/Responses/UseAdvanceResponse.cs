/*
 * Success and Message plus one UseAdvanceDoneDto with the details of the operation.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
   public class UseAdvanceResponse : BaseResponse
    {
        public UseAdvanceDoneDto UseAdvance { get; set; }
    }
}
