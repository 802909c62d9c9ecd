/*
 * Abstract base that gives every response a Success flag and a Message. Its protected constructor
 * means only subclasses can create instances.
 */
namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses
{
   public abstract class BaseResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        protected BaseResponse()
        {

        }
    }
}
