/*
 * Success and Message plus the list of FaultTypeDto entries, null until set.
 */
using CYROTRA.App.Core.DTOs.Transport;
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
   public class FaultTypeResponse : BaseResponse
    {
        public List<FaultTypeDto> FaultTypes { get; set; }
    }
}
