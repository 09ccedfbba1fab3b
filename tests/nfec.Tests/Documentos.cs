/*
 * Builds the inputs the tests share: 44-digit access keys with a computed check digit, minimal
 * NF-e documents signed with the test certificate, and a new folder in the temp directory for each
 * call.
 */
using System;
using System.IO;
using Xunit;

namespace nfec.Tests
{
    // Test documents: access keys with their check digit, NF-e signed with the test certificate,
    // and a fresh folder per test.
    public static class Documentos
    {
        public const string Ns = "http://www.portalfiscal.inf.br/nfe";
        public const string Emitente = "11222333000181", Destinatario = "44555666000172";
        /// <summary>
        /// A counter shared by every Chave call in the process, so keys made in one run get
        /// different nine-digit parts.
        /// </summary>
        static int numero;

        public static string Chave()
        {
            // The parts hold 2, 4, 14, 2, 3, 9, 1 and 8 digits, making 43. The nine-digit part
            // adds the counter to a tick-count value, so keys also differ between runs.
            string c = "35" + "2612" + Emitente + "55" + "001" + (++numero + Environment.TickCount % 100000 * 1000).ToString("D9") + "1" + "12345678";
            int soma = 0, peso = 2;
            // A modulo-11 check digit, with weights 2 to 9 repeating from the rightmost digit
            // leftward. A remainder of 0 or 1 gives 0, and any other remainder r gives 11 − r. For
            // example, a sum of 100 (remainder 1) gives 0, and a sum of 104 (remainder 5) gives 6.
            for (int i = c.Length - 1; i >= 0; i--, peso = peso == 9 ? 2 : peso + 1)
                soma += (c[i] - '0') * peso;
            return c + (soma % 11 < 2 ? 0 : 11 - soma % 11);
        }

        public static string Assinar(string xml, string tag, string serial)
        {
            AssinaturaDigital ad = new AssinaturaDigital();
            // The calling test fails at once if signing returns anything other than 0.
            Assert.Equal(0, ad.Assinar(xml, tag, new Certificado().BuscaNroSerie(serial, false, false)));
            return ad.XMLStringAssinado;
        }

        public static string NFe(string chave, string serial, string destinatario = Destinatario)
        {
            return Assinar("<NFe xmlns=\"" + Ns + "\"><infNFe Id=\"NFe" + chave + "\" versao=\"4.00\"><ide><tpAmb>2</tpAmb></ide><emit><CNPJ>" + Emitente
                + "</CNPJ><xNome>Emitente</xNome></emit><dest><CNPJ>" + destinatario + "</CNPJ><xNome>Destinatario</xNome></dest></infNFe></NFe>", "infNFe", serial);
        }

        public static string Pasta(params string[] subpastas)
        {
            string dir = Path.Combine(Path.GetTempPath(), "nfec-" + Guid.NewGuid().ToString("N"));
            foreach (string s in subpastas)
                Directory.CreateDirectory(Path.Combine(dir, s));
            // This call also creates the root folder when no subfolders are given.
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
