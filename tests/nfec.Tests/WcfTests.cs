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
        static readonly Binding Soap12 = new CustomBinding(new TextMessageEncodingBindingElement(MessageVersion.Soap12, Encoding.UTF8), new HttpTransportBindingElement());
        readonly EndpointAddress sefaz;
        readonly string serial;

        public WcfTests(Ambiente amb)
        {
            sefaz = new EndpointAddress(amb.Sefaz.Url);
            serial = amb.Serial;
        }

        static XmlNode Doc(string xml)
        {
            var d = new XmlDocument { PreserveWhitespace = true };
            d.LoadXml(xml);
            return d.DocumentElement;
        }

        [Fact]
        public void StatusServicoMTDevolveAUFEOAmbienteDoPedido()
        {
            XmlNode r = new StatusServicoMT.NfeStatusServico4SoapClient(Soap12, sefaz).nfeStatusServicoNF(
                Doc("<consStatServ versao=\"4.00\" xmlns=\"" + Documentos.Ns + "\"><tpAmb>1</tpAmb><cUF>51</cUF><xServ>STATUS</xServ></consStatServ>"));

            Assert.Equal("retConsStatServ", r.LocalName);
            Assert.Equal("1 107 51", r["tpAmb"].InnerText + " " + r["cStat"].InnerText + " " + r["cUF"].InnerText);
        }

        [Fact]
        public void RetAutorizacaoMTDevolveOReciboConsultado()
        {
            XmlNode r = new RetAutorizacaoMT.NfeRetAutorizacao4SoapClient(Soap12, sefaz).nfeRetAutorizacaoLote(
                Doc("<consReciNFe versao=\"4.00\" xmlns=\"" + Documentos.Ns + "\"><tpAmb>2</tpAmb><nRec>510000000000099</nRec></consReciNFe>"));

            Assert.Equal("retConsReciNFe", r.LocalName);
            Assert.Equal("510000000000099 106 51", r["nRec"].InnerText + " " + r["cStat"].InnerText + " " + r["cUF"].InnerText);
        }

        [Fact]
        public void AutorizacaoMGAutorizaANotaDoLote()
        {
            string chave = Documentos.Chave();
            var lote = new AutorizacaoMG.NFeAutorizacao4Lote(Doc("<enviNFe versao=\"4.00\" xmlns=\"" + Documentos.Ns + "\"><idLote>1</idLote><indSinc>1</indSinc>"
                + Documentos.NFe(chave, serial) + "</enviNFe>"));

            XmlNode r = new ChannelFactory<AutorizacaoMG.NFeAutorizacao4Soap>(Soap12, sefaz).CreateChannel().NFeAutorizacao4Lote(lote).nfeResultMsg;

            Assert.Equal("retEnviNFe", r.LocalName);
            Assert.Equal(chave + " 100", r["protNFe"]["infProt"]["chNFe"].InnerText + " " + r["protNFe"]["infProt"]["cStat"].InnerText);
        }
    }
}
