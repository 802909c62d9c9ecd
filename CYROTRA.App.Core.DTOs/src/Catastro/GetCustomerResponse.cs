/*
 * Customer record with identity, contact, employment and social media fields, plus family data,
 * observations and attachments. Province is a typed ProvinceResponse holding an Id and a
 * Description, while Municipes and Sector are untyped objects, so only Province can be read
 * without casting. IsEmployee, Disabled and HasManager are plain bools that read false when
 * absent, while Status and Age may be null. Unlike GetAccountByAccountCustomer, it has no separate
 * location ids and adds the social fields.
 */
using System;
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class CustomerResponse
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
        public string CivilStatus { get; set; }
        public string Sex { get; set; }
        public int? Status { get; set; }
        public bool IsEmployee { get; set; }
        public string CodeEmployee { get; set; }
        public string Profession { get; set; }
        public string Ocupation { get; set; }
        public string Company { get; set; }
        public string Position { get; set; }
        public ProvinceResponse Province { get; set; }
        public object Municipes { get; set; }
        public object Sector { get; set; }
        public string Instagram { get; set; }
        public string Facebook { get; set; }
        public string Twitter { get; set; }
        public bool Disabled { get; set; }
        public bool HasManager { get; set; }
        public string FullNameId { get; set; }
        public List<object> FamilyDataCustomer { get; set; }
        public List<object> ObservationCustomer { get; set; }
        public List<AttachCustomerResponse> AttachCustomer { get; set; }
    }
    /// <summary>
    /// Id and Description pair used by CustomerResponse.Province.
    /// </summary>
    public class ProvinceResponse
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
