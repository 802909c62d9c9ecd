/*
 * Fault report for a required Account, with FaultType given as an int.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class AddFaultReq
{
    public required string Account { get; set; }
    public string? Description { get; set; }
    public int FaultType { get; set; }
    public string? Phone { get; set; }
}
