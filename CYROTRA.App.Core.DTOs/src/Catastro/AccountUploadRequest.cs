/*
 * Upload payload for a file attached to an optional numeric Account, with its content carried as a
 * string.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class AccountUploadRequest
    {
        public string Url { set; get; }
        public string Category { set; get; }
        public string Name { set; get; }
        /// <summary>
        /// Each read returns the current local time, and there is no setter.
        /// </summary>
        public DateTime Date { get { return DateTime.Now; } }
        public long? UserId { set; get; }
        public bool Disabled { set; get; }
        public string Content { set; get; }
        public string OriginalName { set; get; }
        public long? Account { set; get; }
    }
}
