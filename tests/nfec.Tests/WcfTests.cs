/*
 * Calls the generated WCF clients of the MT status and receipt services and the MG authorization
 * service. Each sends an NF-e document built by Doc and flattens the answer with Texto, so one
 * assertion compares the root name and the chosen values as a single string.
 */
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;
using Xunit;

namespace nfec.Tests
{
    // The WCF clients of the state services, created as a host creates them: a SOAP 1.2 binding and the stand-in's address.
    [Collection("sefaz")]
    public class WcfTests
    {
        /// <summary>
        /// Text SOAP 1.2 messages in UTF-8 over plain HTTP, built once and reused by all three
        /// tests.
        /// </summary>
        static readonly Binding Soap12 = new CustomBinding(new TextMessageEncodingBindingElement(MessageVersion.Soap12, Encoding.UTF8), new HttpTransportBindingElement());
        readonly EndpointAddress sefaz;
        readonly string serial;

        public WcfTests(Ambiente amb)
        {
            sefaz = new EndpointAddress(amb.Sefaz.Url);
            serial = amb.Serial;
        }

        // The NF-e document <nome versao="4.00"> with its content.
        static XmlNode Doc(string nome, string conteudo)
        {
            var d = new XmlDocument { PreserveWhitespace = true };
            // The content is pasted in as raw markup, so it must be well-formed, and its elements
            // take the Documentos.Ns namespace by default.
            d.LoadXml("<" + nome + " versao=\"4.00\" xmlns=\"" + Documentos.Ns + "\">" + conteudo + "</" + nome + ">");
            return d.DocumentElement;
        }

        // The answer's name and the text of its first element of each tag.
        static string Texto(XmlNode r, params string[] tags)
        {
            // Each tag is searched at any depth, and a missing tag gives a null node, so the call
            // fails. Example: tags tpAmb and cStat on retConsStatServ give "retConsStatServ 1
            // 107".
            return r.LocalName + string.Concat(tags.Select(t => " " + ((XmlElement)r).GetElementsByTagName(t)[0].InnerText));
        }

        [Fact]
        public void StatusServicoMTDevolveAUFEOAmbienteDoPedido()
        {
            XmlNode r = new StatusServicoMT.NfeStatusServico4SoapClient(Soap12, sefaz).nfeStatusServicoNF(
                Doc("consStatServ", "<tpAmb>1</tpAmb><cUF>51</cUF><xServ>STATUS</xServ>"));

            // The answer repeats the tpAmb and cUF sent in the request.
            Assert.Equal("retConsStatServ 1 107 51", Texto(r, "tpAmb", "cStat", "cUF"));
        }

        [Fact]
        public void RetAutorizacaoMTDevolveOReciboConsultado()
        {
            XmlNode r = new RetAutorizacaoMT.NfeRetAutorizacao4SoapClient(Soap12, sefaz).nfeRetAutorizacaoLote(
                Doc("consReciNFe", "<tpAmb>2</tpAmb><nRec>510000000000099</nRec>"));

            Assert.Equal("retConsReciNFe 510000000000099 106 51", Texto(r, "nRec", "cStat", "cUF"));
        }

        [Fact]
        public void AutorizacaoMGAutorizaANotaDoLote()
        {
            string chave = Documentos.Chave();
            var lote = new AutorizacaoMG.NFeAutorizacao4Lote(Doc("enviNFe", "<idLote>1</idLote><indSinc>1</indSinc>" + Documentos.NFe(chave, serial)));

            // This call uses a ChannelFactory channel and a wrapped request object instead of a
            // generated client, and takes the answer from nfeResultMsg.
            XmlNode r = new ChannelFactory<AutorizacaoMG.NFeAutorizacao4Soap>(Soap12, sefaz).CreateChannel().NFeAutorizacao4Lote(lote).nfeResultMsg;

            Assert.Equal("retEnviNFe 104", Texto(r, "cStat"));
            // r["protNFe"] is the first child element of that name, and its chNFe must equal the
            // key of the sent note.
            Assert.Equal("protNFe " + chave + " 100", Texto(r["protNFe"], "chNFe", "cStat"));
        }
    }
}
