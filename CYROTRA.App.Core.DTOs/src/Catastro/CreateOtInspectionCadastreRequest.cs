/*
 * Inspection request for one customer, carrying an int PropertyId but a string AccountId.
 */
namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class CreateOtInspectionCadastreRequest
    {
        public int CustomerId { set; get; }
        public string AccountId { set; get; }
        public int PropertyId { set; get; }
        public string CustomerName { set; get; }
        public string Observation { set; get; }
    }
}
