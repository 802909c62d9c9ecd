/*
 * Account record holding the account's status, billing, service and delivery settings, an optional
 * nested Customer, and lists of attachments, property links and observations. Apart from Id, every
 * numeric and flag field is nullable, so an absent value stays null instead of becoming 0 or
 * false. Category comes both as a name and as a string CategoryId.
 */
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class GetAccountByAccountResponse
    {
        public int Id { get; set; }
        public string Company { get; set; }
        public string Account { get; set; }
        public int? CustomerId { get; set; }
        /// <summary>
        /// May be null, so check it before reading nested fields.
        /// </summary>
        public GetAccountByAccountCustomer? Customer { get; set; }

        public string Status { get; set; }

        public string IvaType { get; set; }
        public string ServiceType { get; set; }
        public int? StatusId { get; set; }
        public int? InvoiceMode { get; set; }
        public string Currency { get; set; }
        public string Category { get; set; }
        public string CategoryId { get; set; }
        public string Service { get; set; }
        public string GroupName { get; set; }
        public int? Route { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public bool? SendBill { get; set; }
        public string DeliveryAddress { get; set; }
        public bool? Disabled { get; set; }
        public string SpecialMessage { get; set; }
        public int? UserLinkerId { get; set; }
        public int? IdRepresentative { get; set; }
        public object RepresentativeContract { get; set; }
        public string JudicialManagement { get; set; }
        public string Interfaz1 { get; set; }
        public string Interfaz2 { get; set; }
        public string Interfaz3 { get; set; }
        
        public List<AttachAccountResponse> AttachAccounts { get; set; } 

        public List<object> PropertyRelationshipAccounts { get; set; }
        
        public List<object> ObservationsAccounts { get; set; }

    }
}
