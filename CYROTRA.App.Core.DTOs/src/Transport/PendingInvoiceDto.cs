/*
 * Unpaid invoice with a pending amount and a computed days-left label.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Transport;

public class PendingInvoiceDto
{
    public long Number { get; set; }
    public DateTime? Date { get; set; }
    public DateTime? DueDate { get; set; }
    public decimal? Amount { get; set; }
    public decimal? Consumption { get; set; }
    public decimal? Pending { get; set; }
    /// <summary>
    /// Floors the days from today to DueDate and clamps the result at 0. A DueDate 2.5 days ahead
    /// gives 2, and a past or null DueDate gives 0.
    /// </summary>
    public string DaysToPay  => $"{Math.Max((int)Math.Floor((DueDate - DateTime.Today)?.TotalDays ?? 0), 0)} días pendientes para pagar";
    public string Account { get; set; }
    public string Type { get; set; }
}
