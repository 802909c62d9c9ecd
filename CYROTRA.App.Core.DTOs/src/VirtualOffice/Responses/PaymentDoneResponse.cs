/*
 * Success and Message plus one PaymentDoneDto that describes the completed operation.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
   public class PaymentDoneResponse :BaseResponse
    {
        public PaymentDoneDto PaymentDone { get; set; }
    }
}
