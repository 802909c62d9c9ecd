/*
 * Contact and address details for the record named by OtId, all held as free strings.
 */
namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class CreateOtsFirstVisitRequest
    {
        public long OtId { set; get; }
        public string Identity { set; get; }
        public string CustomerName { set; get; }
        public string Contact1 { set; get; }
        public string Contact2 { set; get; }
        public string PropertyAddress { set; get; }
        public string AddressReferences { set; get; }
    }
}
