/*
 * Success and Message plus a list of ServiceTypeDto entries, null until set.
 */
using CYROTRA.App.Core.DTOs.Transport;
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
   public class ServiceTypeResponse : BaseResponse
    {
        public List<ServiceTypeDto> ServiceTypes { get; set; }
    }
}
