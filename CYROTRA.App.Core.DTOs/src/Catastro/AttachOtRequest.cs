/*
 * Attachment for the record named by OtId, with Content held as raw bytes. Date and User may be
 * null, while Desabled reads false when not supplied.
 */
using System;
using System.Net.NetworkInformation;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class AttachOtRequest
    {
        public int Id { set; get; }
        public string Url { set; get; }
        public string Category { set; get; }
        public string Name { set; get; }
        public DateTime? Date { get;  set; }
        public int? User { get;  set; }
        public bool Desabled { get;  set; }
        public byte[] Content { get;  set; }
        public string OriginalName { get;  set; }

        public int OtId { get;  set; }
    }
}
