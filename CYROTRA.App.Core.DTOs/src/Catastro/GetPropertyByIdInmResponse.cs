/*
 * Reads a property record where only the address uses a JSON key, direccion; Id and PropertyId
 * bind by name.
 */
using Newtonsoft.Json;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class GetPropertyByIdInmResponse
    {
        public int Id { get; set; }

        public string PropertyId { get; set; }

        [JsonProperty("direccion")]
        public string Addres { get; set; }
    }
}
