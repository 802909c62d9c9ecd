/*
 * Card number, Cvv and expiry month and year, sent together with arrays of Amounts and Accounts.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class AddPaymentReq
{
    public string CardNumber { get; set; }
    public string Cvv { get; set; }
    public decimal[] Amounts { get; set; }
    public bool IsAdvance { get; set; }
    public short Month { get; set; }
    public short Year { get; set; }
    public string[] Accounts { get; set; }
}
