using CYROTRA.App.Core.DTOs.Enums;
using System;

namespace CYROTRA.App.Core.DTOs.Common;

public class AccountDto
{
    public string? Company { get; set; }
    public string? SupplyId { get; set; }
    public string? Name { get; set; }
    public string? MeterSerialNumber { get; set; }
    public string? Alias { get; set; }
    public string? Group { get; set; }
    /// <summary>
    /// AccountType is a value type, so an absent value is 0, which matches neither type.
    /// </summary>
    public AccountType Type { get; set; }
    public decimal? Balance { get; set; }
    public decimal? Wallet { get; set; }
}
