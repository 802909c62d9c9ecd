/*
 * Maps an <xml> root and reads just its EstadoRespuesta status element.
 */
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class BajaCuentaUsuarioSoapResult
    {
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
    }
}
