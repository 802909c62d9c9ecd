/*
 * The created record's Id, category, account, status and creation time, where PropertyId may be
 * null.
 */
using System;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class CreateOtsResponse
    {
        public long Id { set; get; }
        public long CategoryId { set; get; }
        public string Account { set; get; }
        public DateTime Created { set; get; }
        public long StatusId { set; get; }
        public long? PropertyId { set; get; }
    }
}
