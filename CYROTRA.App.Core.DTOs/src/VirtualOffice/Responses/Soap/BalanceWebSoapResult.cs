/*
 * Maps an <xml> reply whose NewDataSet element holds repeated Table1 rows plus a status block;
 * each row is a string name/value pair, Elemento and Valor.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class BalanceWebSoapResult
    {
        [XmlElement("EstadoRespuestaToken")]
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
        [XmlElement("NewDataSet")]
        public BalanceWebDatosSoap Datos { get; set; }
    }

    public class BalanceWebDatosSoap
    {
        /// <summary>
        /// Creates one BalanceWebDatoSoap per Table1 element, in document order.
        /// </summary>
        [XmlElement("Table1")]
        public List<BalanceWebDatoSoap> DatoList { get; set; }
    }

    public class BalanceWebDatoSoap
    {
        [XmlElement("Elemento")]
        public string Elemento { get; set; }
        [XmlElement("Valor")]
        public string Valor { get; set; }
    }
}
