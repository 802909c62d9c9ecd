/*
 * Reply with a status block and a ReciboSima receipt whose fields are mostly nullable, so elements
 * the service leaves out read as null rather than zero or MinValue.
 */
using System;
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class SimaAplicarCarteraSoapResult
    {
        /// <summary>
        /// The status is read from the EstadoRespuestaToken element.
        /// </summary>
        [XmlElement("EstadoRespuestaToken")]
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
        [XmlElement("ReciboSima")]
        public ReciboSimaSoap ReciboSima { get; set; }

    }

    public class ReciboSimaSoap
    {
        [XmlElement("Status")]
        public string Status { get; set; }
        [XmlElement("Account")]
        public string Account { get; set; }
        /// <summary>
        /// Element names here mix letter cases, for example Status, transaction and serialnumber.
        /// XML matching is case-sensitive, so each attribute must match the service's exact
        /// spelling.
        /// </summary>
        [XmlElement("transaction")]
        public long? Transaction { get; set; }
        [XmlElement("type")]
        public string Type { get; set; }
        [XmlElement("serialnumber")]
        public string Serialnumber { get; set; }
        [XmlElement("name")]
        public string Name { get; set; }
        [XmlElement("applytoarrears")]
        public decimal? Applytoarrears { get; set; }
        [XmlElement("applytoservices")]
        public decimal? Applytoservices { get; set; }
        [XmlElement("Amount")]
        public decimal? Amount { get; set; }
        [XmlElement("Fecha")]
        public DateTime? Fecha { get; set; }
        [XmlElement("Err")]
        public int? Err { get; set; }
    }
}
