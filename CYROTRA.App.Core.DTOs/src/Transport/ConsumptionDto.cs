/*
 * One consumption point for an Account, where the date, consumption and reading may each be null.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Transport;

public class ConsumptionDto
{
    public string Account { get; set; }
    public DateTime? Date { get; set; }
    public decimal? Consumption { get; set; }
    public decimal? Reading { get; set; }
}
