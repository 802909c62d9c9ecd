/*
 * Wallet Amount as a non-nullable decimal, which is 0 when absent.
 */
namespace CYROTRA.App.Core.DTOs.Transport;

public class WalletBalanceDto
{
    public decimal Amount { get; set; }
}
