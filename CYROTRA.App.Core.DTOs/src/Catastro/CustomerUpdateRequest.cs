/*
 * Full set of editable customer fields sent for an update. Nullable members such as BirthDay, Age,
 * Nationality and Status can be sent as null. ProvinceId, MunicipesId and SectorId are plain ints
 * that read 0 when not set, and Is_Company reads false. Age is held apart from BirthDay, and
 * nothing here derives one from the other, so the two can disagree unless callers keep them in
 * step.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class CustomerUpdateRequest
    {
        public int Id { set; get; }
        public string CodeCustomer { set; get; }
        public string FullName { set; get; }
        public string FirstName { set; get; }
        public string LastName { set; get; }
        public DateTime? BirthDay { set; get; }
        public int? Age { set; get; }
        public string IdType { set; get; }
        public string IdData { set; get; }
        public string PhoneMobile { set; get; }
        public string PhoneLand { set; get; }
        public string PhoneWork { set; get; }
        public string Fax { set; get; }
        public string Email1 { set; get; }
        public string Email2 { set; get; }
        public string Address { set; get; }
        public int? Nationality { set; get; }
        public string CivilStatus { set; get; }
        public string Sex { set; get; }
        public int? Status { set; get; }
        public string Profession { set; get; }
        public string Occupation { set; get; }
        public string Company { set; get; }
        public string Position { set; get; }
        public int ProvinceId { set; get; }
        public int MunicipesId { set; get; }
        public int SectorId { set; get; }
        public bool Is_Company { set; get; }
    }

     


}
