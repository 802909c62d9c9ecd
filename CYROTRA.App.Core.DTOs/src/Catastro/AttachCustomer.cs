/*
 * Attachment record keyed by an int CustomerId. Disabled is nullable, so an absent value is
 * neither true nor false, and Content and OriginalName are untyped objects.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class AttachCustomer
    {
        public int Id { get; set; }
        public string Url { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public bool? Disabled { get; set; }
        public object Content { get; set; }
        public object OriginalName { get; set; }
        public int CustomerId { get; set; }
    }
}
