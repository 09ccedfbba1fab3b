using System.IO;
using System.Windows.Forms;
using Xunit;

namespace nfec.Tests
{
    [Collection("sefaz")]
    public class DistribuicaoTests
    {
        readonly Ambiente amb;

        public DistribuicaoTests(Ambiente amb)
        {
            this.amb = amb;
        }

        // With no proxy key, and with no settings key, where the notes go to the program's folder.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DistribuicaoGravaAsNotasDoDestinatario(bool comPathNFe)
        {
            string chave = Documentos.Chave();
            // The note is authorized for the same CNPJ that the distDFeInt request below asks
            // about, so the answer can include it.
            amb.Autorizar(chave, "55666777000100");
            string dir = Documentos.Pasta();
            File.WriteAllText(dir + @"\dist.xml", "<nfeDadosMsg xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe\"><distDFeInt versao=\"1.01\" xmlns=\""
                + Documentos.Ns + "\"><tpAmb>2</tpAmb><cUFAutor>35</cUFAutor><CNPJ>55666777000100</CNPJ><distNSU><ultNSU>000000000000000</ultNSU></distNSU></distDFeInt></nfeDadosMsg>");
            // Deleting both keys makes the job run with no proxy key; in the false case it also
            // has no PathNFe.
            Ambiente.SemRegistro(@"Software\bravoVia\dfeACBr");
            Ambiente.SemRegistro(@"Software\VB and VBA Program Settings\acbrNFeMonitor\Configuracoes");
            if (comPathNFe)
                Ambiente.Registro(@"Software\VB and VBA Program Settings\acbrNFeMonitor\Configuracoes", "PathNFe", dir);
            // Without PathNFe the notes are expected under the program's own folder, so that
            // Recebidas folder must exist before the call.
            string recebidas = (comPathNFe ? dir : Application.StartupPath) + @"\Recebidas\";
            Directory.CreateDirectory(recebidas);

            string r = new util().NFEDistribuicaoDFe(amb.Serial, amb.Sefaz.Url, dir + @"\dist.xml", false);

            Assert.StartsWith("138 - ", r);
            // The received note is saved under its key plus -procNFe.xml and must hold the
            // authorized infNFe.
            Assert.Contains("Id=\"NFe" + chave + "\"", File.ReadAllText(recebidas + chave + "-procNFe.xml"));
        }

        /// <summary>
        /// Writes the settings the NFEC jobs read: the state value goes both directly under
        /// Software and under Software\NFEC, PastaGeral is the output folder, and the proxy values
        /// are present but empty.
        /// </summary>
        void Nfec(string dir, string versaodados = "S")
        {
            Ambiente.Registro("Software", "SOFTWAREnfecUF", "SP");
            Ambiente.Registro(@"Software\NFEC", "PastaGeral", dir, "versaodados", versaodados, "SOFTWAREnfecUF", "SP");
            Ambiente.Registro(@"Software\NFEC\Senha", "Proxy", "", "PortaProxy", "", "UsuarioProxy", "", "SenhaProxy", "");
        }

        [Fact]
        public void ConsultaDestinatarioListaAsNotasRecebidas()
        {
            amb.Autorizar(Documentos.Chave(), "66777888000100");
            string dir = Documentos.Pasta();
            File.WriteAllText(dir + @"\dest.xml", "<nfeDadosMsg xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaDest\"><consNFeDest versao=\"1.01\" xmlns=\"" + Documentos.Ns
                + "\"><tpAmb>2</tpAmb><xServ>CONSULTAR NFE DEST</xServ><CNPJ>66777888000100</CNPJ><indNFe>0</indNFe><indEmi>0</indEmi><ultNSU>0</ultNSU></consNFeDest></nfeDadosMsg>");
            Nfec(dir);

            string r = new util().NFeConsultaDest(amb.Serial, amb.Sefaz.Url, dir + @"\dest.xml", false);

            Assert.StartsWith("138", r);
            Assert.EndsWith(". Emitente", r);
            // The recipient query is also expected to save the raw response in the folder named by
            // PastaGeral.
            Assert.True(File.Exists(dir + @"\ConsultaNFDestResp.xml"));
        }

        [Fact]
        public void DownloadGravaONfeProcDaChave()
        {
            string chave = Documentos.Chave();
            amb.Autorizar(chave);
            string dir = Documentos.Pasta();
            File.WriteAllText(dir + @"\down.xml", "<nfeDadosMsg xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/NfeDownloadNF\"><downloadNFe versao=\"1.00\" xmlns=\"" + Documentos.Ns
                + "\"><tpAmb>2</tpAmb><xServ>DOWNLOAD NFE</xServ><CNPJ>" + Documentos.Destinatario + "</CNPJ><chNFe>" + chave + "</chNFe></downloadNFe></nfeDadosMsg>");
            Nfec(dir);

            string r = new util().NFeDownloadNF(amb.Serial, amb.Sefaz.Url, dir + @"\down.xml", false);

            // The job returns the path of the file it wrote, and that file is read back to find
            // the requested note.
            Assert.Contains("Id=\"NFe" + chave + "\"", File.ReadAllText(r));
        }

        [Theory]
        [InlineData("S", "103;")]
        [InlineData("N", "")]
        public void RecepcaoDeLoteDevolveORecibo(string versaodados, string cStat)
        {
            // With versaodados S the answer must start with "103;"; with N it has no prefix. In
            // both cases it ends with a fifteen-digit receipt number.
            string dir = Documentos.Pasta("lotes");
            // Unlike the lots built by Ambiente.Lote, this lot has no indSinc element.
            File.WriteAllText(dir + @"\Lote000000000000000002-env.xml", "<enviNFe versao=\"2.00\" xmlns=\"" + Documentos.Ns + "\"><idLote>2</idLote>"
                + Documentos.NFe(Documentos.Chave(), amb.Serial) + "</enviNFe>");
            Nfec(dir, versaodados);

            string r = new util().NfeRecepcao(amb.Serial, amb.Sefaz.Url, dir + @"\Lote000000000000000002-env.xml", false);

            Assert.Matches("^" + cStat + "Lote recebido com sucesso. \\d{15}$", r);
            // The receipt number is the answer's last 15 characters and names the response file,
            // which must not carry versao="S".
            Assert.DoesNotContain("versao=\"S\"", File.ReadAllText(dir + @"\LoteResp" + r.Substring(r.Length - 15) + ".xml"));
        }
    }
}
