/*
 * Result of using an advance, holding kWh, Amount, ToService and ToDebt values and a Token.
 */
namespace CYROTRA.App.Core.DTOs.Transport;

public class UseAdvanceDoneDto
{
    public decimal? kWh { get; set; }
    public decimal? Amount { get; set; }
    public decimal? ToService { get; set; }
    public decimal? ToDebt { get; set; }
    public string Token { get; set; }
}
