/*
 * Defines the request for updating an account contract, plus the category names used to label
 * uploaded files.
 */
namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class UpdateContractRequest
    {
        public int Id { get; set; }
        public string Company { get; set; } 
        public string Account { get; set; }
        public int CustomerId { get; set; }
        public string Status { get; set; }
        public string IvaType { get; set; } 
        public int InvoiceMode { get; set; }
        public string Currency { get; set; }
        public int Route { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public bool SendBill { get; set; }
        public string DeliveryAddress { get; set; }
        public bool Disabled { get; set; }
        public string SpecialMessage { get; set; }
        /// <summary>
        /// Non-nullable here although GetAccountResponse.IdRepresentative is int?, so copying from
        /// a response needs an explicit value for the null case.
        /// </summary>
        public int IdRepresentative { get; set; }
        public string JudicialManagement { get; set; }
        public string Interfaz1 { get; set; }
        public string Interfaz2 { get; set; }
        public string Interfaz3 { get; set; }
    }

    /// <summary>
    /// Only three category strings are defined here; OtsAttachCustomerDataRequest.CategoryOther
    /// reuses Other.
    /// </summary>
    public static class AccountUploadRequestCategories
    {
        public const string Identification = "Identificacion";

        public const string Other = "Otros";

        public const string Documents = "Documents";
    }
}
