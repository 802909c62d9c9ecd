/*
 * Consumption reply read by XmlSerializer. Under an <xml> root it holds a status block, a
 * Consumos15m wrapper of Consumo15Min entries, a ConsumosDias wrapper of ConsumoDia entries, a
 * Proyeccion block and a TarifasMedidor block. List items repeat directly inside their wrappers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    [XmlRoot("xml")]
    public class Consumos15minSoapResult
    {
        /// <summary>
        /// The status comes from the EstadoRespuestaToken element, not from an element named after
        /// the property.
        /// </summary>
        [XmlElement("EstadoRespuestaToken")]
        public EstadoRespuestaSoapResult EstadoRespuesta { get; set; }
        [XmlElement("Consumos15m")]
        public Consumos15mSoap Consumos15Minutos { get; set; }
        [XmlElement("ConsumosDias")]
        public ConsumosDiaSoap ConsumosDias { get; set; }
        [XmlElement("Proyeccion")]
        public ProyeccionSoapResult Proyeccion { get; set; }
        [XmlElement("TarifasMedidor")]
        public TarifasMedidorSoapResult TarifasMedidor { get; set; }
    }

    public class Consumos15mSoap
    {
        [XmlElement("Consumo15Min")]
        public List<Consumo15MinSoap> ConsumoList { get; set; }
    }

    public class ConsumosDiaSoap
    {
        [XmlElement("ConsumoDia")]
        public List<ConsumoDiaSoap> ConsumoList { get; set; }
    }

    public class Consumo15MinSoap
    {
        /// <summary>
        /// A missing Fecha stays null. The Consumo here is non-nullable, so an absent value becomes
        /// 0 and an empty one fails parsing, unlike the nullable Consumo and Lectura in
        /// ConsumoDiaSoap.
        /// </summary>
        [XmlElement("Fecha")]
        public DateTime? Fecha { get; set; }
        [XmlElement("Consumo")]
        public decimal Consumo { get; set; }
    }

    public class ConsumoDiaSoap
    {
        [XmlElement("Fecha")]
        public DateTime? Fecha { get; set; }
        [XmlElement("Consumo")]
        public decimal? Consumo { get; set; }
        [XmlElement("Lectura")]
        public decimal? Lectura { get; set; }
    }

    public class ProyeccionSoapResult
    {
        /// <summary>
        /// Projection values are non-nullable: absent dates become DateTime.MinValue and absent
        /// numbers become 0, so callers cannot tell a missing value from a zero.
        /// </summary>
        [XmlElement("FechaIni")]
        public DateTime FechaIni { get; set; }
        [XmlElement("FechaFin")]
        public DateTime FechaFin { get; set; }
        [XmlElement("LecturaIni")]
        public decimal LecturaIni { get; set; }
        [XmlElement("LecturaFin")]
        public decimal LecturaFin { get; set; }
        [XmlElement("Promedio")]
        public decimal Promedio { get; set; }
        [XmlElement("Consumo")]
        public decimal Consumo { get; set; }
        [XmlElement("Proyeccion30dias")]
        public decimal Proyeccion30dias { get; set; }
        [XmlElement("CostoAprox")]
        public decimal CostoAprox { get; set; }
    }

    public class TarifasMedidorSoapResult
    {
        /// <summary>
        /// Holds a single nested TarifaMedidor rather than a list, so the tariff is reached through
        /// TarifasMedidor.TarifaMedidor.Tarifa.
        /// </summary>
        [XmlElement("TarifaMedidor")]
        public TarifaMedidorSoapResult TarifaMedidor { get; set; }
    }

    public class TarifaMedidorSoapResult
    {
        [XmlElement("Tarifa")]
        public decimal Tarifa { get; set; }
    }
}
