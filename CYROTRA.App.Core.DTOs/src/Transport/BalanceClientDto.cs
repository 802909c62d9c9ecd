/*
 * Per-account balance summary for a client, with name, grouping, currency and fee held as strings.
 * All amounts are nullable decimals, so a missing value stays null rather than becoming 0. DueDate
 * is a plain DateTime that keeps its default value, DateTime.MinValue, when not supplied, and
 * Level is an optional int.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Transport;

public class BalanceClientDto
{
    public string Company { get; set; }
    public string Account { get; set; }
    public string Alias { get; set; }
    public string Group { get; set; }
    public string Currency { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public string Fee { get; set; }
    public decimal? BalanceDOP { get; set; }
    public decimal? BalanceUSD { get; set; }
    public decimal? Balance { get; set; }
    public decimal? BalanceWallet { get; set; }
    public decimal? Current { get; set; }
    public decimal? Due { get; set; }
    public DateTime DueDate { get; set; }
    public decimal? Wallet { get; set; }
    public string SerialNumber { get; set; }
    public int? Level { get; set; }
    public string Comunication { get; set; }
}
