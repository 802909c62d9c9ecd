/*
 * Carries one account row for a customer as a flat set of properties with 64-bit ids; having no
 * JsonProperty attributes, each binds by its own name.
 */
namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class GetAccountsByCustomerResponse
    {
        public long Id { get; set; }
        public long CustomerId { get; set; }
        public string Account { get; set; }
        public string PropertyId { get; set; }
        public string ProId { get; set; }
        public string Address { get; set; }
        public string Zone { get; set; }
        public string Sector { get; set; }
        public string Route { get; set; }
    }
}
