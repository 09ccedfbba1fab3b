/*
 * Plain data holders that move values between service calls and their callers. Most classes only
 * carry properties. ArquivoXML is the one with behaviour: it holds a document record (identifiers,
 * status, protocol, receipt, timestamp, XML text and log) and can render itself as a JSON object
 * or as a small XML fragment built from the receipt fields.
 */
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace nfec
{
    /// <summary>
    /// Holds a single XML text.
    /// </summary>
    public class Fdistdfe
    {
        public string xml { get; set; }
    }

    /// <summary>
    /// Holds a state text and ten integer values, with no logic of its own.
    /// </summary>
    public class Foco
    {
        public string UF { get; set; }
        public int Flot { get; set; }
        public int Qlot { get; set; }
        public int Dlot { get; set; }
        public int C100 { get; set; }
        public int C175 { get; set; }
        public int C176 { get; set; }
        public int E500 { get; set; }
        public int E530 { get; set; }
        public int E536 { get; set; }
        public int Cnot { get; set; }
    }

    /// <summary>
    /// Holds XML text together with an integer NSU and an integer record type.
    /// </summary>
    public class fDfe
    {
        public string XML { get; set; }
        public int NSU { get; set; }
        public int TipoRegistro { get; set; }
    }

    /// <summary>
    /// Holds an integer id, two name fields and senha as plain text.
    /// </summary>
    public class usuario
    {
        public int id { get; set; }
        public string nusuario { get; set; }
        public string Usuario { get; set; }
        public string senha { get; set; }
    }

    /// <summary>
    /// Holds a page number and a report file text.
    /// </summary>
    public class pagFat
    {
        public int pag { get; set; }
        public string arqrel { get; set; }
    }

    /// <summary>
    /// Record of one XML document and its processing result, filled by callers property by property
    /// through the empty constructor.
    /// </summary>
    public class ArquivoXML
    {
        public ArquivoXML()
        {

        }
        public string ID { get; set; }
        public string CNPJ { get; set; }
        public string UF { get; set; }
        public string Modelo { get; set; }
        public string Serie { get; set; }
        public string Chave { get; set; }
        public string Numero { get; set; }
        public int Status { get; set; }
        public string Protocolo { get; set; }
        public string Recibo { get; set; }
        public string DataHora { get; set; }
        public string XML { get; set; }
        public string Log { get; set; }
        public string Versao { get; set; }
        /// <summary>
        /// Builds the JSON text by concatenation; each text value is escaped as a JSON string.
        /// </summary>
        public string ToJson()
        {
            // Every text property except UF is escaped with JavaScriptStringEncode before being
            // placed between quotes, so quotes and line breaks in XML or Log cannot break the
            // JSON.
            return "{ " +
                "\"ID\":\"" + HttpUtility.JavaScriptStringEncode(this.ID) + "\"," +
                "\"CNPJ\":\"" + HttpUtility.JavaScriptStringEncode(this.CNPJ) + "\"," +
                "\"Modelo\":\"" + HttpUtility.JavaScriptStringEncode(this.Modelo) + "\"," +
                "\"Serie\":\"" + HttpUtility.JavaScriptStringEncode(this.Serie) + "\"," +
                "\"Chave\":\"" + HttpUtility.JavaScriptStringEncode(this.Chave) + "\"," +
                "\"Numero\":\"" + HttpUtility.JavaScriptStringEncode(this.Numero) + "\"," +
                "\"Status\":\"" + this.Status + "\"," +
                "\"Protocolo\":\"" + HttpUtility.JavaScriptStringEncode(this.Protocolo) + "\"," +
                "\"Recibo\":\"" + HttpUtility.JavaScriptStringEncode(this.Recibo) + "\"," +
                "\"DataHora\":\"" + HttpUtility.JavaScriptStringEncode(this.DataHora) + "\"," +
                "\"XML\":\"" + HttpUtility.JavaScriptStringEncode(this.XML) + "\"," +
                "\"Log\":\"" + HttpUtility.JavaScriptStringEncode(this.Log) + "\"," +
                "\"Versao\":\"" + HttpUtility.JavaScriptStringEncode(this.Versao) + "\"" +
                "}";
        }

        public string BuscarRetorno()
        {
            // Yields three sibling elements with no enclosing root, so the caller must embed them
            // in another element. tMed is always 1, and Recibo and DataHora are inserted as they
            // stand.
            return "<nRec>" + this.Recibo + "</nRec>" +
                "<tMed>1</tMed>" +
                "<dhRecbto>" + this.DataHora + "</dhRecbto>";
        }
    }
}
