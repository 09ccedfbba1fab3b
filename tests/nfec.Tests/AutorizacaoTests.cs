using System.IO;
using Xunit;

namespace nfec.Tests
{
    [Collection("sefaz")]
    public class AutorizacaoTests
    {
        readonly Ambiente amb;

        public AutorizacaoTests(Ambiente amb)
        {
            this.amb = amb;
        }

        [Theory]
        [InlineData("4.00", "homol")]
        [InlineData("4.00", "prod")]
        [InlineData("3.10", "homol")]
        [InlineData("2.00", "homol")]
        public void LoteSincronoDevolveOProtocoloDaNota(string versaoSchema, string tipoAmbiente)
        {
            string dir = Documentos.Pasta("logs", @"enviadas\envio\temporarias");
            // The proxy key is present but every value is empty.
            Ambiente.Registro(@"Software\DradaTia\ProxyRede", "proxyServer", "", "proxyPort", "", "proxyUser", "", "proxyPassword", "");
            // An indSinc of 1 makes the lot synchronous; Lote also writes the schema version and
            // environment that each InlineData case varies.
            string lote = Ambiente.Lote(dir, "1", Documentos.NFe(Documentos.Chave(), amb.Serial), tipoAmbiente, versaoSchema);

            string r = new util().NfeAutorizacao(amb.Serial, amb.Sefaz.Url, lote, false);

            Assert.Equal("Lote processado\n\nChave de Acesso: 100\nAutorizado o uso da NF-e\n", r);
            // A successful synchronous send is expected to remove the lot file it read.
            Assert.False(File.Exists(lote));
        }

        [Theory]
        [InlineData("", "N")]
        [InlineData("SVAN", "N")]
        [InlineData("CONTINGÊNCIA SCAN", "N")]
        [InlineData("CONTINGÊNCIA SCAN", "S")]
        [InlineData("", "N", "?wsdl")]
        public void LoteAssincronoEConsultaDoReciboDevolvemChaveEDigest(string tipoEmissaoNFe, string emiteScan, string sufixoHost = "")
        {
            string dir = Documentos.Pasta("logs", @"enviadas\envio\temporarias");
            string chave = Documentos.Chave();
            string nfe = Documentos.NFe(chave, amb.Serial);
            new util().NfeAutorizacao(amb.Serial, amb.Sefaz.Url, Ambiente.Lote(dir, "0", nfe), false);
            string nRec = util.RetornaValorTag(File.ReadAllText(Path.Combine(dir, @"logs\log_103.txt")), "nRec");
            // The receipt query reads a different registry key from the sending job;
            // TipoEmissaoNFe and EmiteScan vary across the cases, and every case must give the
            // same answer.
            Ambiente.Registro(@"Software\Evvinor\UniNFe", "CodigoUF", "SP", "RetAutorizacao", "4.00", "PathNFe", dir, "TipoEmissaoNFe", tipoEmissaoNFe, "EmiteScan", emiteScan);
            Ambiente.Registro(@"Software\Evvinor\UniNFe\Proxy", "Servidor", "", "Porta", "", "Usuario", "", "Senha", "");

            string r = new util().NfeRetAutorizacao("2", amb.Serial, amb.Sefaz.Url + sufixoHost, nRec, false);

            // The expected text is the status digits followed by the key and its DigestValue, each
            // ended by "xx"; the digest is taken from the signed note itself.
            Assert.Equal("1040000" + chave + "xx" + util.RetornaValorTag(nfe, "DigestValue") + "xx", r);
            Assert.True(File.Exists(Path.Combine(dir, "104.xml")));
        }

        [Fact]
        public void ConsultaDoReciboDeDuasNotasPareiaCadaChaveComSeuDigest()
        {
            string dir = Documentos.Pasta("logs", @"enviadas\envio\temporarias");
            string chave1 = Documentos.Chave(), chave2 = Documentos.Chave();
            string nfe1 = Documentos.NFe(chave1, amb.Serial), nfe2 = Documentos.NFe(chave2, amb.Serial);
            new util().NfeAutorizacao(amb.Serial, amb.Sefaz.Url, Ambiente.Lote(dir, "0", nfe1 + nfe2), false);
            string nRec = util.RetornaValorTag(File.ReadAllText(Path.Combine(dir, @"logs\log_103.txt")), "nRec");
            Ambiente.Registro(@"Software\Evvinor\UniNFe", "CodigoUF", "SP", "RetAutorizacao", "4.00", "PathNFe", dir, "TipoEmissaoNFe", "");

            string r = new util().NfeRetAutorizacao("2", amb.Serial, amb.Sefaz.Url, nRec, false);

            // With two notes in one lot, the answer is expected in lot order, and each key must
            // sit beside the digest of its own signature rather than the other note's.
            Assert.Equal("1040000" + chave1 + "xx" + util.RetornaValorTag(nfe1, "DigestValue") + "xx" + chave2 + "xx" + util.RetornaValorTag(nfe2, "DigestValue") + "xx", r);
        }
    }
}
