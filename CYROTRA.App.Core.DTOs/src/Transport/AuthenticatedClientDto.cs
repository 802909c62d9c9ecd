/*
 * Client profile flattened for transport: first and last name, phone, address, identification ID
 * and a Registered flag.
 */
namespace CYROTRA.App.Core.DTOs.Transport
{
    public class AuthenticatedClientDto 
    {
        public string FirstName { get; set; }
        public string Phone { get; set; }
        public string LastName { get; set; }
        public string Address { get; set; }
        public string IdentificationId { get; set; }
        public bool Registered { get; set; }
    }
}
