/*
 * The new Alias for the given Account.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class UpdateAliasReq
{
    public string Account { get; set; }
    public string Alias { get; set; }
}
