/*
 * XmlSerializer shapes for a client balance reply. Under an <xml> root it reads a status block, a
 * Balances wrapper of repeated Balance records and a Medidores wrapper of repeated Medidor
 * records. The [XmlElement] attribute on each List makes the children sit directly inside their
 * wrapper, one element per entry. Elements the serializer does not find keep their defaults: null
 * for strings and lists, 0 for numbers, and DateTime.MinValue for the non-nullable FechaVence.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class BalanceDelClienteSoapResult
    {
        /// <summary>
        /// The status is read from an element named EstadoRespuestaToken, not from the property
        /// name, so renaming the property keeps the XML mapping.
        /// </summary>
        [XmlElement("EstadoRespuestaToken")]
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
        [XmlElement("Balances")]
        public BalancesDelClienteSoap Balances { get; set; }
        [XmlElement("Medidores")]
        public MedidoresSoap Medidores { get; set; }
    }

    public class BalancesDelClienteSoap
    {
        [XmlElement("Balance")]
        public List<BalanceDelClienteSoap> BalanceList { get; set; }
    }

    public class BalanceDelClienteSoap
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
        [XmlElement("BalanceDOP")]
        public decimal BalanceDOP { get; set; }
        [XmlElement("BalanceUSD")]
        public decimal BalanceUSD { get; set; }
        /// <summary>
        /// This Balance element is a child of a Balance record, one level below the Balance items
        /// of BalancesDelClienteSoap, so the two names do not clash.
        /// </summary>
        [XmlElement("Balance")]
        public decimal Balance { get; set; }
        [XmlElement("BalanceCartera")]
        public decimal BalanceCartera { get; set; }
        [XmlElement("Corriente")]
        public decimal Corriente { get; set; }
        [XmlElement("Vencido")]
        public decimal Vencido { get; set; }
        [XmlElement("FechaVence")]
        public DateTime FechaVence { get; set; }
        [XmlElement("Cartera")]
        public decimal Cartera { get; set; }
        [XmlElement("Nivel")]
        public int Nivel { get; set; }
        [XmlElement("Alias")]
        public string Alias { get; set; }
        [XmlElement("Grupo")]
        public string Grupo { get; set; }
    }

    public class MedidoresSoap
    {
        [XmlElement("Medidor")]
        public List<MedidorSoap> MedidorList { get; set; }
    }

    public class MedidorSoap
    {
        [XmlElement("Cuenta")]
        public string Cuenta { get; set; }
        [XmlElement("Medidor")]
        public string Medidor { get; set; }
        [XmlElement("Tarifa")]
        public string Tarifa { get; set; }
        /// <summary>
        /// Nullable, so it may be absent.
        /// </summary>
        [XmlElement("FechaVence")]
        public DateTime? FechaVence { get; set; }
        /// <summary>
        /// The XML element is Comunicacion while the property name differs; the attribute decides
        /// which element is read.
        /// </summary>
        [XmlElement("Comunicacion")]
        public string Comunication { get; set; }
    }
}
