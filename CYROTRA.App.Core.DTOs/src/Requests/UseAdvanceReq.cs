/*
 * Required Account and Amount, both set in every initializer.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class UseAdvanceReq
{
    public required string Account { get; set; }
    public required decimal Amount { get; set; }
}
