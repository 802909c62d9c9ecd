/*
 * Validation reply whose status block extends the shared one with an integer EmailConfirmado next
 * to the inherited fields.
 */
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    public class EstadoSuministroValidado : EstadoRespuestaSoapResult
    {
        public int EmailConfirmado { get; set; }
    }

    [XmlRoot("xml")]
    public class SuministroValidadoSoapResult
    {
        public EstadoSuministroValidado EstadoRespuesta { get; set; }
    }
}
