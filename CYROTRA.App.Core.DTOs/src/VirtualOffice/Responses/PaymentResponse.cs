/*
 * Success and Message plus a list of PaymentDto entries, null until set.
 */
using CYROTRA.App.Core.DTOs.Transport;
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
   public class PaymentResponse : BaseResponse
    {
        public List<PaymentDto> Payments { get; set; }
    }
}
