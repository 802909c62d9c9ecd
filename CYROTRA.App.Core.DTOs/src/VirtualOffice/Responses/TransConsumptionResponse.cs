/*
 * Success and Message plus two separate lists, TransactionDto and ConsumptionDto, each null until
 * assigned.
 */
using CYROTRA.App.Core.DTOs.Transport;
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class TransConsumptionResponse : BaseResponse
    {
        public List<TransactionDto> Transactions { get; set; }
        public List<ConsumptionDto> Consumptions { get; set; }
    }
}
