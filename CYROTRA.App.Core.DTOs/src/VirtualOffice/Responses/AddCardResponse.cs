/*
 * No extra fields; callers read only the inherited Success and Message.
 */
namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class AddCardResponse : BaseResponse
    {
    }
}
