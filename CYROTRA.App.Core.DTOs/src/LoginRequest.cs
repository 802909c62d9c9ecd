/*
 * Login payload holding user name, password, device type and token ID. Its only constructor takes
 * all four values, so the compiler supplies no parameterless constructor and all fields are set
 * together.
 */
namespace CYROTRA.App.Core.DTOs
{
    public class LoginRequest
    {
        public string userName { get; set; }
        public string password { get; set; }
        public string deviceType { get; set; }
        public string tokenID { get; set; }

        public LoginRequest(string userName, string password, string deviceType, string tokenID)
        {
            this.userName = userName;
            this.password = password;
            this.deviceType = deviceType;
            this.tokenID = tokenID;
        }
    }
}
