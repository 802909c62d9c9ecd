/*
 * Balance reply mapped by XmlSerializer. It has an <xml> root with a status block and a Balances
 * wrapper whose repeated Balance children each become a BalanceSoap. Unlike the client variant,
 * each record carries Tarifa and SerialNumber, and the reply has no meter list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class BalanceSoapResult
    {
        [XmlElement("EstadoRespuestaToken")]
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
        [XmlElement("Balances")]
        public BalancesSoap Balances { get; set; }
    }

    public class BalancesSoap
    {
        [XmlElement("Balance")]
        public List<BalanceSoap> BalanceList { get; set; }
    }

    public class BalanceSoap
    {
        [XmlElement("Empresa")]
        public string Empresa { get; set; }
        [XmlElement("Cuenta")]
        public string Cuenta { get; set; }
        [XmlElement("Moneda")]
        public string Moneda { get; set; }
        [XmlElement("Nombre")]
        public string Nombre { get; set; }
        [XmlElement("Direccion")]
        public string Direccion { get; set; }
        [XmlElement("Tarifa")]
        public string Tarifa { get; set; }
        /// <summary>
        /// Decimal fields need numeric text; an empty element such as &lt;BalanceDOP/&gt; makes
        /// XmlSerializer fail the whole read.
        /// </summary>
        [XmlElement("BalanceDOP")]
        public decimal BalanceDOP { get; set; }
        [XmlElement("BalanceUSD")]
        public decimal BalanceUSD { get; set; }
        [XmlElement("Balance")]
        public decimal Balance { get; set; }
        [XmlElement("BalanceCartera")]
        public decimal BalanceCartera { get; set; }
        [XmlElement("Corriente")]
        public decimal Corriente { get; set; }
        [XmlElement("Vencido")]
        public decimal Vencido { get; set; }
        /// <summary>
        /// This date is non-nullable, so an absent FechaVence yields DateTime.MinValue rather than
        /// null.
        /// </summary>
        [XmlElement("FechaVence")]
        public DateTime FechaVence { get; set; }
        [XmlElement("Cartera")]
        public decimal Cartera { get; set; }
        [XmlElement("SerialNumber")]
        public string SerialNumber { get; set; }
        [XmlElement("Nivel")]
        public int Nivel { get; set; }
    }
}
