/*
 * One account transaction with its meter, StsToken and kWh, plus PrePaid, PostPaid and Total
 * amounts. All the decimals are non-nullable and default to 0, while Due may be null.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Transport;

public class TransactionDto
{
    public string Account { get; set; }
    public long Id { get; set; }
    public DateTime Date { get; set; }
    public DateTime? Due { get; set; }
    public string Type { get; set; }
    public string Meter { get; set; }
    public string StsToken { get; set; }
    public decimal kWh { get; set; }
    public decimal PrePaid { get; set; }
    public decimal PostPaid { get; set; }
    public decimal Total { get; set; }
}
