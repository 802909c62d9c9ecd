/*
 * Success and Message plus a list of BalanceClientDto entries, which stays null until assigned.
 */
using CYROTRA.App.Core.DTOs.Transport;
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
  public  class BalanceClientResponse : BaseResponse
    {
        public List<BalanceClientDto> BalanceClient { get; set; }
    }
}
