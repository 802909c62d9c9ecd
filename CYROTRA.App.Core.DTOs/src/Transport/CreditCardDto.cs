/*
 * CardNumber starts as null; default! only suppresses the nullable warning.
 */
namespace CYROTRA.App.Core.DTOs.Transport;

public sealed class CreditCardDto
{
    public string CardNumber { get; set; } = default!;
    public string Type { get; set; }
    public bool Validated { get; set; }
}
