/*
 * Holds one account record read from JSON with Newtonsoft.Json. Most properties take a Spanish key
 * through JsonProperty, while Id and AttachAccounts have no attribute and so bind by their own
 * property names. Nested data comes in through CustomerResponse and AttachAccountResponse. The
 * object and List<object> fields keep whatever JSON value arrives, for the caller to inspect.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CYROTRA.App.Core.DTOs.Catastro
{
    public class GetAccountResponse
    {
        public int Id { get; set; }

        [JsonProperty("empresa")]
        public string Company { get; set; }

        [JsonProperty("cuenta")]
        public string Account { get; set; }

        /// <summary>
        /// Non-nullable, so a JSON null under this key makes Newtonsoft.Json throw during
        /// deserialization, unlike IdRepresentative below.
        /// </summary>
        [JsonProperty("idCliente")]
        public int CustomerId { get; set; }

        [JsonProperty("cliente")]
        public CustomerResponse Customer { get; set; }

        [JsonProperty("estado")]
        public string Status { get; set; }

        [JsonProperty("tipoIva")]
        public string IvaType { get; set; }

        [JsonProperty("tipoServicio")]
        public string ServiceType { get; set; }

        /// <summary>
        /// Typed object, so a number arrives boxed while a JSON object or array arrives as a
        /// JToken; callers must check the runtime type before using it.
        /// </summary>
        [JsonProperty("idEstado")]
        public object StatusId { get; set; }

        [JsonProperty("moneda")]
        public string Currency { get; set; }

        [JsonProperty("categoria")]
        public string Category { get; set; }

        [JsonProperty("servicio")]
        public object Service { get; set; }

        [JsonProperty("nombreGrupo")]
        public object GroupName { get; set; }


        [JsonProperty("email1")]
        public string Email1 { get; set; }

        [JsonProperty("email2")]
        public string Email2 { get; set; }

        [JsonProperty("direccionEntrega")]
        public string DeliveryAddress { get; set; }

        [JsonProperty("deshabilitado")]
        public bool Disabled { get; set; }

        [JsonProperty("mensajeEspecial")]
        public string SpecialMessage { get; set; }

        [JsonProperty("idUsuarioVinculador")]
        public object UserLinkerId { get; set; }

        /// <summary>
        /// Binds only to the key spelled exactly idRepresentate; being nullable, a missing or null
        /// value leaves it null instead of failing.
        /// </summary>
        [JsonProperty("idRepresentate")]
        public int? IdRepresentative { get; set; }

        [JsonProperty("contratoRepresentante")]
        public object RepresentativeContract { get; set; }

        [JsonProperty("gestionJudicial")]
        public string JudicialManagement { get; set; }

        [JsonProperty("interfaz1")]
        public string Interfaz1 { get; set; }

        [JsonProperty("interfaz2")]
        public string Interfaz2 { get; set; }

        [JsonProperty("interfaz3")]
        public string Interfaz3 { get; set; }

        [JsonProperty("minUsage")]
        public object MinUsage { get; set; }

        /// <summary>
        /// With no attribute it binds from a key matching its name, compared case-insensitively;
        /// when the key is absent the list stays null, not empty.
        /// </summary>
        public List<AttachAccountResponse> AttachAccounts { get; set; }

        [JsonProperty("relacionCuentasPropiedades")]
        public List<object> PropertyRelationshipAccounts { get; set; }

        [JsonProperty("observacionesCuenta")]
        public List<object> ObservationsAccounts { get; set; }


        [JsonProperty("serviciosContrato")]
        public List<object> ContractServices { get; set; }
    }
}
