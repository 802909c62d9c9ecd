/*
 * Customer shape nested inside GetAccountByAccountResponse, holding identity, contact, employment
 * and location data. Each location appears both as a nullable id and as a display string, such as
 * ProvinceId next to Province. Family data and observations are untyped object lists, while
 * attachments use AttachCustomer. The two JsonPropertyName attributes affect System.Text.Json
 * only.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class GetAccountByAccountCustomer
    {
        public int Id { get; set; }
        public string CodeCustomer { get; set; }
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? BirthDay { get; set; }
        public int? Age { get; set; }
        public string IdType { get; set; }
        public string IdData { get; set; }
        public string PhoneMobile { get; set; }
        public string PhoneLand { get; set; }
        public string PhoneWork { get; set; }
        public string Fax { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Address { get; set; }
        public int? Nationality { get; set; }
        public string CivilStatus { get; set; }
        public string Sex { get; set; }
        public int? Status { get; set; }
        public bool? IsEmployeee { get; set; }
        /// <summary>
        /// The ? only annotates nullability and changes nothing at runtime.
        /// </summary>
        public string? CodeEmployee { get; set; }
        public string Profession { get; set; }
        public string Ocupation { get; set; }
        public string Company { get; set; }
        public string Position { get; set; }
        public int? ProvinceId { get; set; }
        public string Province { get; set; }
        public int? MunicipesId { get; set; }
        public string Municipes { get; set; }
        public int? SectorId { get; set; }
        public string Sector { get; set; }

        /// <summary>
        /// Maps the JSON key "fullName_Id", which differs from the property name by its underscore,
        /// so the name has to be given explicitly.
        /// </summary>
        [JsonPropertyName("fullName_Id")]
        public string FullNameId { get; set; }

        /// <summary>
        /// Same for "is_Company"; an absent key leaves IsCompany false.
        /// </summary>
        [JsonPropertyName("is_Company")]
        public bool IsCompany { get; set; }

        public string ImgHeader { get; set; }
        public string ImgFooter { get; set; }

        public List<object> FamilyDataCustomer { get; set; }

        public List<object> ObservationCustomer { get; set; }

        public List<AttachCustomer> AttachCustomer { get; set; }

    }
}
