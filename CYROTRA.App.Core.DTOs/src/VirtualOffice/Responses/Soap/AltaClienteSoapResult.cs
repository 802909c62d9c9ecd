/*
 * Maps an <xml> root that holds an EstadoRespuesta status element and a Token string.
 */
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class AltaClienteSoapResult
    {
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }

        public string Token { get; set; }
    }
}
