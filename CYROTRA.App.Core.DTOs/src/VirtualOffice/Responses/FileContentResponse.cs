/*
 * Success and Message plus the raw file bytes held in Content.
 */
namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
   public class FileContentResponse: BaseResponse
    {
        public byte[] Content { get; set; }
    }
}
