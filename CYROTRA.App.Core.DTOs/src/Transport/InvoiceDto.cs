/*
 * Invoice with a long Number, where the dates, amount, paid flag and consumption may be null.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Transport;

public class InvoiceDto
{
    public long Number { get; set; }
    public DateTime? Date { get; set; }
    public DateTime? DueDate { get; set; }
    public decimal? Amount { get; set; }
    public bool? Paid { get; set; }
    public decimal? Consumption { get; set; }
}
