/*
 * Plain property bag linking a customer Id to one account and its property, address, zone, sector
 * and route strings, with no logic of its own.
 */
namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class AccountByCustomerDTO
    {
        public long Id { set; get; }
        public long CustomerId { set; get; }
        public string Account { set; get; }
        public string PropertyId { set; get; }
        public string ProId { set; get; }
        public string Address { set; get; }
        public string Zone { set; get; }
        public string Sector { set; get; }
        public string Route { set; get; }
    }
}
