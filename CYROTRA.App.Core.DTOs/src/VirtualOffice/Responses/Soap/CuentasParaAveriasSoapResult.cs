/*
 * Reply listing fault entries that can be reported: a status block plus an AveriaReportes wrapper
 * of AveriaReportar items, each an integer id with Reporte text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class CuentasParaAveriasSoapResult
    {
        [XmlElement("EstadoRespuesta")]
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
        /// <summary>
        /// The property name Avarias differs from the AveriaReportes element it reads.
        /// </summary>
        [XmlElement("AveriaReportes")]
        public AveriaReportesSoap Avarias { get; set; }
    }

    public class AveriaReportesSoap
    {
        [XmlElement("AveriaReportar")]
        public List<AveriaSoap> AveriasList { get; set; }
    }

    public class AveriaSoap
    {
        [XmlElement("id")]
        public int Id { get; set; }
        [XmlElement("Reporte")]
        public string Reporte { get; set; }
    }
}
