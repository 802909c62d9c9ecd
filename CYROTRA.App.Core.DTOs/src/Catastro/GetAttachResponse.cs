/*
 * Two attachment shapes that differ only in their owner key: AttachAccountResponse points to an
 * int Account, and AttachCustomerResponse points to an int CustomerId. In both, Date and UserId
 * may be null, Disabled reads false when absent, and Content and OriginalName are untyped objects
 * that callers must cast or inspect.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class AttachAccountResponse
    {
        public int Id { get; set; }
        public string Url { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public DateTime? Date { get; set; }
        public int? UserId { get; set; }
        public bool Disabled { get; set; }
        public object Content { get; set; }
        public object OriginalName { get; set; }
        public int Account { get; set; }
    }
    public class AttachCustomerResponse
    {
        public int Id { get; set; }
        public string Url { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public DateTime? Date { get; set; }
        public int? UserId { get; set; }
        public bool Disabled { get; set; }
        public object Content { get; set; }
        public object OriginalName { get; set; }
        public int CustomerId { get; set; }
    }
}
