/*
 * Collects representative data for a contract, linked by ContractId; each of the string fields
 * Attach, DebtResponsability and SignedPromissory has a matching Content property typed object, so
 * any value shape can be assigned there.
 */
namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class RepresentativeAccountRequest
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string IdType { get; set; }
        public string IdData { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Attach { get; set; }
        public string DebtResponsability { get; set; }
        public string SignedPromissory { get; set; }
        public int ContractId { get; set; }
        public object ContentAttach { get; set; }
        public object ContentDebtResponsability { get; set; }
        public object ContentSignedPromissory { get; set; }
    }
}
