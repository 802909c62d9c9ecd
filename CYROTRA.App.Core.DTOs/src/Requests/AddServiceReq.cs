/*
 * Service request for an Account, with ServiceType given as an int.
 */
namespace CYROTRA.App.Core.DTOs.Requests;

public class AddServiceReq
{
    public string Account { get; set; }
    public string Description { get; set; }
    public int ServiceType { get; set; }
    public string Phone { get; set; }
}
