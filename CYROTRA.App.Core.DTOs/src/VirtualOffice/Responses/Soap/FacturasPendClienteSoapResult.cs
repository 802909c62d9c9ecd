/*
 * Pending-invoice reply: a status block plus a TransaccionesPend wrapper of repeated
 * TransaccionPend items. Each item holds an id, dates, account, type, kWh, total and pending
 * balance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class FacturasPendClienteSoapResult
    {
        /// <summary>
        /// Has no attribute, so the element is named EstadoRespuesta after the property.
        /// </summary>
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
        [XmlElement("TransaccionesPend")]
        public TransaccionesPendSoap TransaccionesPend { get; set; }
    }

    public class TransaccionesPendSoap
    {
        [XmlElement("TransaccionPend")]
        public List<TransaccionPendSoap> TransaccionesList { get; set; }
    }

    public class TransaccionPendSoap
    {
        [XmlElement("id")]
        public long Id { get; set; }
        [XmlElement("Fecha")]
        public DateTime Fecha { get; set; }
        [XmlElement("Cuenta")]
        public string Cuenta { get; set; }
        [XmlElement("Tipo")]
        public string Tipo { get; set; }
        /// <summary>
        /// An absent Due becomes DateTime.MinValue and an empty one fails parsing;
        /// TransaccionSoap.Due is nullable instead.
        /// </summary>
        [XmlElement("Due")]
        public DateTime Due { get; set; }
        [XmlElement("kWh")]
        public decimal kWh { get; set; }
        [XmlElement("Total")]
        public decimal Total { get; set; }
        [XmlElement("SaldoPend")]
        public decimal SaldoPend { get; set; }
    }
}
