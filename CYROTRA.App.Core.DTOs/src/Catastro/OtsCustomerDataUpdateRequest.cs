/*
 * Builds an update request with customer data and an array of attachment entries, each entry
 * linked back by OtId.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class OtsCustomerDataUpdateRequest
    {
        public long Id { get; set; }
        public long CustomerId { get; set; }
        public string AccountId { get; set; }
        public int PropertyId { get; set; }
        public string CustomerName { get; set; }
        public long OtId { get; set; }
        public string Observation { get; set; }
        public OtsAttachCustomerDataRequest[] Attach { get; set; }
    }


    public class OtsAttachCustomerDataRequest
    {
        /// <summary>
        /// Aliases AccountUploadRequestCategories.Other; as a const it is copied into callers at
        /// compile time, so changing the source constant needs them rebuilt.
        /// </summary>
        public const string CategoryOther = AccountUploadRequestCategories.Other;

        public long Id { get; set; }
        public string Url { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public long User { get; set; }
        public bool Desabled { get; set; }
        /// <summary>
        /// Sent as a string next to Url and OriginalName; nothing here fixes its encoding.
        /// </summary>
        public string Content { get; set; }
        public string OriginalName { get; set; }
        public long OtId { get; set; }
    }
}
