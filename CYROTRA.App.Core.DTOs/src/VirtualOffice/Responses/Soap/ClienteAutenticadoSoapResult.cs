/*
 * Authenticated client reply: a status block plus a DatosCliente block of phone, address, first
 * names and last names, all read as strings.
 */
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    public class DatosClienteSoap
    {
        public string Telefono { get; set; }

        public string Direccion { get; set; }

        public string Nombres { get; set; }

        public string Apellidos { get; set; }
    }

    [XmlRoot("xml")]
    public class ClienteAutenticadoSoapResult
    {
        /// <summary>
        /// Has no attribute, so the XML element is named EstadoRespuestaToken after the property.
        /// </summary>
        public EstadoRespuestaSoapResult EstadoRespuestaToken { get; set; }

        public DatosClienteSoap DatosCliente { get; set; }
    }
}
