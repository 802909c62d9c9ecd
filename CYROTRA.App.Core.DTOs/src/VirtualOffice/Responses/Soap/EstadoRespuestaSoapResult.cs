/*
 * Status block shared by the SOAP result types: a numeric Error, Estatus and Mensaje texts, and a
 * token_registrado flag.
 */
using System.Xml.Serialization;

namespace CYROTRA.App.Core.DTOs.VirtualOffice.Responses.Soap
{
    public class EstadoRespuestaSoapResult
    {
        public int Error { get; set; }

        public string Estatus { get; set; }

        public string Mensaje { get; set; }

        public bool token_registrado { get; set; }
    }
}
