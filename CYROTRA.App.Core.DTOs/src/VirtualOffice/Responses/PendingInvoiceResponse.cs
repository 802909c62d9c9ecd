/*
 * Success and Message plus a PendingInvoiceDto list, which stays null until a caller assigns it.
 */
using CYROTRA.App.Core.DTOs.Transport;
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class PendingInvoiceResponse : BaseResponse
    {

        public List<PendingInvoiceDto> Invoices { get; set; }
    }
}
