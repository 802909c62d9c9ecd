/*
 * Client services reply: a status block plus a Servicios wrapper whose repeated Servicio items
 * each pair an integer id with a name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class ServiciosClienteSoapResult
    {
        [XmlElement("EstadoRespuesta")]
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
        [XmlElement("Servicios")]
        public ServiciosSoap Servicios { get; set; }
    }

    public class ServiciosSoap
    {
        /// <summary>
        /// Servicio names both the item element and the text field inside it, at different depths.
        /// </summary>
        [XmlElement("Servicio")]
        public List<ServicioSoap> ServiciosList { get; set; }
    }

    public class ServicioSoap
    {
        [XmlElement("id")]
        public int Id { get; set; }
        [XmlElement("Servicio")]
        public string Servicio { get; set; }
    }
}
