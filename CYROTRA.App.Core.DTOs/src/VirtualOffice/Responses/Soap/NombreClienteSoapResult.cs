/*
 * Maps an <xml> root and reads just the EstadoRespuesta status element.
 */
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class NombreClienteSoapResult
    {
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
    }
}
