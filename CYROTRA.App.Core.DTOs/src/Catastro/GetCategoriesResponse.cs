/*
 * Maps a category entry from JSON through Spanish keys, keeping the id as a string; CategoriesType
 * holds only an Id and Description pair with no attributes, so it binds by property names.
 */
using Newtonsoft.Json;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class GetCategoriesResponse
    {
        [JsonProperty("empresa")]
        public string Company { get; set; } 

        [JsonProperty("id")]
        public string Id { get; set; } 

        [JsonProperty("tipoServicio")]
        public string ServiceType { get; set; } 

        [JsonProperty("moneda")]
        public string Currency { get; set; }

        [JsonProperty("descripcion")]
        public string Description { get; set; } 
    }

    public class CategoriesType
    {
        public string Id { get; set; }
        public string Description { get; set; }
    }
}
