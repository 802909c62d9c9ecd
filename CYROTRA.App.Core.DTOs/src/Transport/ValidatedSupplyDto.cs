/*
 * Two flags: whether the supply is valid and whether the client already exists.
 */
namespace CYROTRA.App.Core.DTOs.Transport;

public class ValidatedSupplyDto
{
    public bool ValidSupply { get; set; }
    public bool ExistingClient { get; set; }
}
