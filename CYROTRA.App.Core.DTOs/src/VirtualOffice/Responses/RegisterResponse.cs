/*
 * Success and Message plus one RegisterDto holding the registration result.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class RegisterResponse : BaseResponse
    {
        public RegisterDto Register { get; set; }
    }
}
