using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Xunit;

namespace nfec.Tests
{
    // The nfecsharp jobs that make no licence call of their own. The constructor's licence check
    // refuses, so each test makes the instance without running the constructor.
    [Collection("sefaz")]
    public class NfecsharpTests
    {
        readonly Ambiente amb;

        public NfecsharpTests(Ambiente amb)
        {
            this.amb = amb;
        }

        static nfecsharp Instancia()
        {
            return (nfecsharp)FormatterServices.GetUninitializedObject(typeof(nfecsharp));
        }

        [Fact]
        public void ChaveAcessoNFeAcrescentaODigitoVerificador()
        {
            Assert.Equal("35261211222333000181550010000001241123456788", Instancia().ChaveAcessoNFe("SP", "20261213", Documentos.Emitente, 55, 1, 124, 1, 12345678));
        }

        [Fact]
        public void ChaveAcessoNFeRecusaMaisDe43Digitos()
        {
            Exception e = Assert.Throws<Exception>(() => Instancia().ChaveAcessoNFe("35", "20261213", Documentos.Emitente + "0", 55, 1, 124, 1, 12345678));
            Assert.Equal("Entre com apenas os 43 primeiros números da chave", e.Message);
        }

        [Fact]
        public void NFeDanfeImprimeOXmlLido()
        {
            string xml = Path.GetTempFileName();
            Assert.True(Instancia().NFeDanfe(xml, xml + ".pdf", 1, false));
            Assert.False(Instancia().NFeDanfe(xml + ".ausente", xml + ".pdf", 1, false));
        }

        [Fact]
        public void NFeDPECImprimeOXmlLido()
        {
            string xml = Path.GetTempFileName();
            Assert.True(Instancia().NFeDPEC(xml, xml + ".pdf", 1, false, "135260000000001"));
            Assert.False(Instancia().NFeDPEC(xml + ".ausente", xml + ".pdf", 1, false, "135260000000001"));
        }

        [Fact]
        public void ImpCCeImprimeOXmlLido()
        {
            string xml = Path.GetTempFileName();
            Assert.True(Instancia().ImpCCe(xml, xml + ".pdf", 1));
            Assert.False(Instancia().ImpCCe(xml + ".ausente", xml + ".pdf", 1));
        }

        // The request is written before signing, which the licence refuses here; the file must
        // still be one well-formed envEvento whose infEvento holds the key.
        [Fact]
        public void NfeCancelamentoGravaOPedidoBemFormado()
        {
            string dir = Documentos.Pasta(), chave = Documentos.Chave();
            Ambiente.Registro(@"Software\nfec", "PathSalvar", dir, "SchemaVersao", "1.10", "cUF", "35", "tpAmb", "2", "MsgVersao", "1.00",
                "ambienteHomologacao", "", "Certificado", "1");
            Instancia().NfeCancelamento(chave, "135260000000001", "Erro de digitacao na nota");
            Assert.Equal(chave, XDocument.Parse(File.ReadAllText(dir + @"\NFe" + chave + "-can.xml")).Root.Element(XName.Get("infEvento", Documentos.Ns)).Element(XName.Get("chNFe", Documentos.Ns)).Value);
        }

        // The serial is read from the hidden settings key (entry 74) and value (entry 84).
        [Fact]
        public void DataCertificadoDevolveAValidadeDoCertificadoRegistrado()
        {
            Ambiente.Registro("74", "84", amb.Serial);
            Assert.Equal(new Certificado().BuscaNroSerie(amb.Serial, false, false).GetExpirationDateString().Substring(0, 10), Instancia().DataCertificado());
        }
    }
}
