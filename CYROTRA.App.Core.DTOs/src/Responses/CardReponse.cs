/*
 * Card Number, null by default, and whether the card IsLocal.
 */
namespace CYROTRA.App.Core.DTOs.Responses;

public class CardReponse
{
    public string Number { get; set; } = null;
    public bool IsLocal { get; set; }
}
