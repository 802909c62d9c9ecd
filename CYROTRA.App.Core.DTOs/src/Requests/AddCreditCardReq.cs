/*
 * Card details in which Number, NameOnCard and Cvv are required, so every initializer must set
 * them.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class AddCreditCardReq
{
    public required string Number { get; set; }
    public string? Alias { get; set; }
    public required string NameOnCard { get; set; }
    public short Month { get; set; }
    public short Year { get; set; }
    public required string Cvv { get; set; }
}
