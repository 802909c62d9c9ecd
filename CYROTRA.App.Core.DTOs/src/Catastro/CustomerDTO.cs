/*
 * Flat customer view that joins identity and contact data with one account and its address.
 * MeterIsTote is nullable, so null means unknown rather than false, and every other field is a
 * string except the int Id.
 */
namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class CustomerDTO
    {
        public int Id  { set; get; }
        public string CodeCustomer  { set; get; }
        public string FullName  { set; get; }
        public string FirstName  { set; get; }
        public string LastName  { set; get; }
        public string IdData  { set; get; }
        public string PropertyId  { set; get; }
        public string ProId  { set; get; }
        public string Address  { set; get; }
        public string PhoneMobile  { set; get; }
        public string Email  { set; get; }
        public string Account { set; get; }
        public string AccountAddres { set; get; }
        public bool? MeterIsTote { set; get; }


    }
}
