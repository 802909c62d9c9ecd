/*
 * Reply with transactions and consumption. It holds a status block, a Consumos wrapper of Consumo
 * items keyed by a Mes date, and a Transacciones wrapper of Transaccion items. Each transaction
 * carries account, meter, StsToken text and Prepago, Postpago and Total amounts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class TransConsumoSoapResult
    {
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
        [XmlElement("Consumos")]
        public ConsumosSoap Consumos { get; set; }
        [XmlElement("Transacciones")]
        public TransaccionesSoap Transacciones { get; set; }
    }

    public class ConsumosSoap
    {
        /// <summary>
        /// Consumo names the list item here and also the decimal inside each item; the two sit at
        /// different depths.
        /// </summary>
        [XmlElement("Consumo")]
        public List<ConsumoSoap> ConsumosList { get; set; }
    }

    public class ConsumoSoap
    {
        [XmlElement("Mes")]
        public DateTime Mes { get; set; }
        [XmlElement("Cuenta")]
        public string Cuenta { get; set; }
        [XmlElement("Consumo")]
        public decimal Consumo { get; set; }
    }

    public class TransaccionesSoap
    {
        [XmlElement("Transaccion")]
        public List<TransaccionSoap> TransaccionesList { get; set; }
    }

    public class TransaccionSoap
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
        /// Due is the only nullable field in a transaction, so a missing due date stays null; the
        /// other dates and decimals fall back to MinValue and 0.
        /// </summary>
        [XmlElement("Due")]
        public DateTime? Due { get; set; }
        [XmlElement("Medidor")]
        public string Medidor { get; set; }
        [XmlElement("StsToken")]
        public string StsToken { get; set; }
        [XmlElement("kWh")]
        public decimal kWh { get; set; }
        [XmlElement("Prepago")]
        public decimal Prepago { get; set; }
        [XmlElement("Postpago")]
        public decimal Postpago { get; set; }
        [XmlElement("Total")]
        public decimal Total { get; set; }
    }
}
