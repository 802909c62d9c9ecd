/*
 * Payment with a long Number and a nullable date, amount and consumption.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Transport;

public class PaymentDto
{
    public long Number  { get; set; }
    public DateTime? Date { get; set; }
    public decimal? Amount { get; set; }
    public decimal? Consumption { get; set; }
}
