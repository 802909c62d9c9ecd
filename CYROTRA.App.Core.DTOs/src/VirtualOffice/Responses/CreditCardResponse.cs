/*
 * Success and Message plus a CreditCardDto list, which stays null unless a caller assigns one.
 */
using CYROTRA.App.Core.DTOs.Transport;
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class CreditCardResponse : BaseResponse
    {
        public List<CreditCardDto> CreditCards { get; set; }
    }
}
