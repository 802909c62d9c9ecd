/*
 * Success and Message plus one AuthenticatedClientDto profile, which stays null until set.
 */
using CYROTRA.App.Core.DTOs.Transport;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
    public class AuthenticatedClientResponse:BaseResponse
    {
        public AuthenticatedClientDto AuthenticatedClient { get; set; }
    }
}
