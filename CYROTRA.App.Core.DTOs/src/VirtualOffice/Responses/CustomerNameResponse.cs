/*
 * Success and Message plus a single Name string for the customer.
 */
namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class CustomerNameResponse : BaseResponse
    {
        public string Name { get; set; }
    }
}
