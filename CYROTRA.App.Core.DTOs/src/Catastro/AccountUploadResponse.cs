/*
 * The upload payload plus the Id of the stored record.
 */
namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class AccountUploadResponse : AccountUploadRequest
    {
        public long Id { set; get; }
    }
}
