/*
 * Base of the postpaid and prepaid balances, holding daily and hourly consumption lists.
 */
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.Transport;

public class BalanceDto
{
    public List<ConsumptionDto> DailyConsumption { get; set; }
    public List<ConsumptionDto> HoursConsumption { get; set; }
}
