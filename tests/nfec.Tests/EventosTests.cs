using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace nfec.Tests
{
    [Collection("sefaz")]
    public class EventosTests
    {
        readonly Ambiente amb;

        public EventosTests(Ambiente amb)
        {
            this.amb = amb;
        }

        [Theory]
        [InlineData("59", "A")]
        [InlineData("59", "SP")]
        [InlineData("65", "A")]
        [InlineData("55", "A")]
        [InlineData("1", "A")]
        public void InutilizacaoAssinadaEHomologadaEGravaORetorno(string modelo, string wsUF)
        {
            string dir = Documentos.Pasta();
            string inut = dir + @"\inut.xml";
            File.WriteAllText(inut, Documentos.Assinar("<inutNFe versao=\"4.00\" xmlns=\"" + Documentos.Ns + "\"><infInut Id=\"ID35261122233300018159001000000001000000009\"><tpAmb>2</tpAmb><xServ>INUTILIZAR</xServ><cUF>35</cUF><ano>26</ano><CNPJ>"
                + Documentos.Emitente + "</CNPJ><mod>59</mod><serie>1</serie><nNFIni>1</nNFIni><nNFFin>9</nNFFin><xJust>Numeracao pulada por falha</xJust></infInut></inutNFe>", "infInut", amb.Serial));
            // Modelo and wsUF are the settings being varied; the proxy values are present but
            // empty.
            Ambiente.Registro(@"Software\VB and VBA Program Settings\NFe\SetupNFe", "Modelo", modelo, "wsUF", wsUF, "SiglaUF", "SP", "Ambiente", "2", "PathXml", dir,
                "Server", "", "Porta", "", "User", "", "Senha", "");

            string r = new util().NfeInutilizacao(amb.Serial, amb.Sefaz.Url, inut, false);

            Assert.Equal("102 - Inutilização de número homologado", r);
            Assert.True(File.Exists(dir + @"\26" + Documentos.Emitente + "5911-retInutNFe.xml"));
        }

        [Theory]
        [InlineData("55")]
        [InlineData("65")]
        public void CancelamentoDeNotaAutorizadaDevolveOProtocolo(string modelo)
        {
            string chave = Documentos.Chave();
            string nProt = amb.Autorizar(chave);
            string dir = Documentos.Pasta();
            string canc = dir + @"\canc.xml";
            // The file has an XML declaration and a line break ahead of the signed cancNFe.
            File.WriteAllText(canc, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" + Documentos.Assinar("<cancNFe versao=\"2.00\" xmlns=\"" + Documentos.Ns + "\"><infCanc Id=\"ID" + chave + "\"><tpAmb>2</tpAmb><xServ>CANCELAR</xServ><chNFe>"
                + chave + "</chNFe><nProt>" + nProt + "</nProt><xJust>Erro de digitacao na nota</xJust></infCanc></cancNFe>", "infCanc", amb.Serial));
            Ambiente.Registro(@"Software\VB and VBA Program Settings\NFe\SetupNFe", "Modelo", modelo, "SiglaUF", "SP", "PathXml", dir,
                "Server", "", "Porta", "", "User", "", "Senha", "");

            string r = new util().NfeCancelamento("2", amb.Serial, amb.Sefaz.Url, canc, false);

            Assert.Contains("Cancelamento de NF-e homologado - nProt: 35", r);
            Assert.True(File.Exists(dir + @"\" + chave + "-retCancNFe.xml"));
            // Only the model 65 case checks the processed cancellation, which is filed under
            // Canceladas in a folder named for the current year and month.
            if (modelo == "65")
            {
                // The processed cancellation holds the request as it was sent, without its XML declaration.
                XmlDocument proc = new XmlDocument();
                proc.Load(dir + @"\Canceladas\" + DateTime.Now.ToString("yyyyMM") + @"\" + chave + "-procCancNfe.xml");
                Assert.Equal(chave, proc.GetElementsByTagName("chNFe")[0].InnerText);
            }
        }

        /// <summary>
        /// Wraps one signed event for the key in an envEvento lot. The Id is "ID" plus the event
        /// type, the key and "01", and the description is the same whatever the event type.
        /// </summary>
        static string Evento(string chave, string tpEvento, string serial)
        {
            string evento = Documentos.Assinar("<evento versao=\"1.00\" xmlns=\"" + Documentos.Ns + "\"><infEvento Id=\"ID" + tpEvento + chave + "01\"><cOrgao>35</cOrgao><tpAmb>2</tpAmb><CNPJ>"
                + Documentos.Emitente + "</CNPJ><chNFe>" + chave + "</chNFe><dhEvento>2026-12-13T10:00:00-03:00</dhEvento><tpEvento>" + tpEvento
                + "</tpEvento><nSeqEvento>1</nSeqEvento><verEvento>1.00</verEvento><detEvento versao=\"1.00\"><descEvento>Carta de Correcao</descEvento></detEvento></infEvento></evento>", "infEvento", serial);
            return "<envEvento versao=\"1.00\" xmlns=\"" + Documentos.Ns + "\"><idLote>1</idLote>" + evento + "</envEvento>";
        }

        [Theory]
        [InlineData("MEU", "API")]
        [InlineData("INSTALADO", "API")]
        [InlineData("INSTALADO", "LOCAL")]
        public void CartaDeCorrecaoDeNotaAutorizadaERegistrada(string inicCert, string pathInic)
        {
            string chave = Documentos.Chave();
            amb.Autorizar(chave);
            string arq = Documentos.Pasta() + @"\cce.xml";
            // This correction letter uses event type 110110.
            File.WriteAllText(arq, Evento(chave, "110110", amb.Serial));
            // No TIPO_EMISSAO and no proxy key: the defaults apply.
            Ambiente.Registro("Software", "UF", "SP", "INIC_CERT", inicCert, "PATH_INIC", pathInic, "CNPJ", Documentos.Emitente);
            Ambiente.SemRegistro("Software", "TIPO_EMISSAO");
            Ambiente.SemRegistro(@"Software\bravoVia\dfeACBr");

            string r = new util().CCeRecepcao(amb.Serial, amb.Sefaz.Url, arq, false);

            // The answer holds an outer cStat for the lot and another inside retEvento for the
            // event, and the two are checked separately.
            Assert.Equal("128", util.RetornaValorTag(r, "cStat"));
            Assert.Equal("135", util.RetornaValorTag(util.RetornaValorTag(r, "retEvento"), "cStat"));
        }

        [Fact]
        public void RecepcaoEventoSemTipoEmissaoRegistraACarta()
        {
            string chave = Documentos.Chave();
            amb.Autorizar(chave);
            string arq = Documentos.Pasta() + @"\cce.xml";
            File.WriteAllText(arq, Evento(chave, "110110", amb.Serial));
            // Only TIPO_EMISSAO is deleted here; other values under Software stay as earlier tests
            // in the collection left them.
            Ambiente.SemRegistro("Software", "TIPO_EMISSAO");

            string r = new util().RecepcaoEvento(amb.Serial, amb.Sefaz.Url, arq, false);

            Assert.Equal("135", util.RetornaValorTag(util.RetornaValorTag(r, "retEvento"), "cStat"));
        }

        [Theory]
        [InlineData("4.00")]
        [InlineData("2.00")]
        [InlineData(null)]
        public void ManifestacaoDeNotaAutorizadaERegistrada(string versao)
        {
            string chave = Documentos.Chave();
            amb.Autorizar(chave);
            string dir = Documentos.Pasta();
            // This manifestation uses event type 210200.
            File.WriteAllText(dir + @"\md.xml", Evento(chave, "210200", amb.Serial));
            // In the null case an empty VersaoServico is written here and then deleted below.
            Ambiente.Registro(@"Software\NFEcloud", "VersaoServico", versao ?? "", "TipoEmissao", "1", "UF", "SP");
            Ambiente.Registro(@"Software\NFEcloud\Proxy", "Proxy", "", "Porta", "", "Usuario", "", "Senha", "");
            Ambiente.Registro("Software", "UF", "SP", "ArqErroRetorno", dir + @"\");
            string saida = dir;
            if (versao == null) // no VersaoServico nor ArqErroRetorno: the default 2.00 and the program folder
            {
                Ambiente.SemRegistro(@"Software\NFEcloud", "VersaoServico");
                Ambiente.SemRegistro("Software", "ArqErroRetorno");
                saida = Application.StartupPath;
                // The statistics file is deleted first, so the assertion below can only pass if
                // this call writes it.
                File.Delete(saida + @"\NFECloud_ESTATISTICA.txt");
            }

            string r = new util().ManifestacaoRecepcao(amb.Serial, amb.Sefaz.Url, dir + @"\md.xml", false);

            Assert.Contains("135Evento registrado e vinculado a NF-e", r);
            Assert.True(File.Exists(saida + @"\NFECloud_ESTATISTICA.txt"));
        }
    }
}
