/*
 * Checks signing and signature checks with the test certificate that the shared fixture installs.
 * AssinarXML signs a file and moves the original, while a serial that finds no certificate leaves
 * the input where it was. ValidaAssinatura accepts a signed file and refuses an edited copy, and
 * NfeDataCert reports the certificate's expiry.
 */
using System.IO;
using Xunit;

namespace nfec.Tests
{
    /// <summary>
    /// Joins the "sefaz" collection, so xUnit gives every test the one shared Ambiente and runs
    /// these tests one at a time with the other classes of that collection.
    /// </summary>
    [Collection("sefaz")]
    public class AssinaturaTests
    {
        /// <summary>
        /// A small unsigned inutNFe request; the tests copy it into their own files or sign it
        /// themselves.
        /// </summary>
        const string Inut = "<inutNFe versao=\"4.00\" xmlns=\"http://www.portalfiscal.inf.br/nfe\"><infInut Id=\"ID35261122233300018155001000000001000000009\"><tpAmb>2</tpAmb><nNFFin>9</nNFFin></infInut></inutNFe>";
        readonly Ambiente amb;

        public AssinaturaTests(Ambiente amb)
        {
            this.amb = amb;
        }

        [Fact]
        public void AssinarXMLGravaAssinadoEMoveOOriginal()
        {
            string dir = Documentos.Pasta("Assinadas", "Enviadas");
            File.WriteAllText(dir + @"\1-ped-inu.xml", Inut);

            // The folder is made with both subfolders because the asserts expect the signed copy
            // under Assinadas and the original moved to Enviadas.
            string r = new util().AssinarXML(dir + @"\1-ped-inu.xml", amb.Serial, "infInut");

            Assert.Equal("infInut: Assinatura realizada com sucesso", r);
            Assert.True(util.ValidaAssinatura(dir + @"\Assinadas\1-ped-inu.xml", 2));
            Assert.True(File.Exists(dir + @"\Enviadas\1-ped-inu.xml"));
        }

        [Fact]
        public void AssinarXMLSemCertificadoNaoGravaNada()
        {
            string dir = Documentos.Pasta("Assinadas", "Enviadas");
            File.WriteAllText(dir + @"\2-ped-inu.xml", Inut);

            // This serial matches no installed certificate, so the job must report failure in its
            // returned text and leave the input file in place.
            string r = new util().AssinarXML(dir + @"\2-ped-inu.xml", "0BADC0DE", "infInut");

            Assert.DoesNotContain("Assinatura realizada com sucesso", r);
            Assert.True(File.Exists(dir + @"\2-ped-inu.xml"));
        }

        // ValidarXML itself cannot pass under Mono: its XmlValidatingReader ignores the schema when the
        // reader has no resolver, and the schema warnings close the shared registry key. Its signature
        // check is util.ValidaAssinatura.
        [Fact]
        public void ValidaAssinaturaRecusaArquivoAlterado()
        {
            string dir = Documentos.Pasta();
            string assinado = Documentos.Assinar(Inut, "infInut", amb.Serial);
            File.WriteAllText(dir + @"\ok.xml", assinado);
            // Changing one value inside infInut after signing makes its digest stop matching, so
            // the same check that passes ok.xml must fail here.
            File.WriteAllText(dir + @"\alterado.xml", assinado.Replace("<nNFFin>9<", "<nNFFin>8<"));

            Assert.True(util.ValidaAssinatura(dir + @"\ok.xml", 1));
            Assert.False(util.ValidaAssinatura(dir + @"\alterado.xml", 1));
        }

        [Fact]
        public void DataCertificadoDevolveAValidade()
        {
            // NfeDataCert is expected to give the first ten characters of the expiry string of the
            // certificate found by this serial.
            Assert.Equal(new Certificado().BuscaNroSerie(amb.Serial, false, false).GetExpirationDateString().Substring(0, 10), new util().NfeDataCert(amb.Serial));
        }
    }
}
