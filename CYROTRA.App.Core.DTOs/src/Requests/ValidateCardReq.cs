/*
 * A required card Number with an optional ValidationCode.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class ValidateCardReq
{
    public required string Number { get; set; }
    public string? ValidationCode { get; set; }
}
