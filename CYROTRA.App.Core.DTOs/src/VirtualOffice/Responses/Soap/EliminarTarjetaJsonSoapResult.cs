/*
 * Maps an <xml> root that carries only an EstadoRespuesta element.
 */
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class EliminarTarjetaJsonSoapResult
    {
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
    }
}
