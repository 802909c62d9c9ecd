/*
 * Carries only the Success and Message inherited from BaseResponse.
 */
namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class UpdateGroupResponse:BaseResponse
    {
    }
}
