using System;
using Microsoft.Win32;
using Sefaz;
using Xunit;

namespace nfec.Tests
{
    // What every test shares: the SEFAZ stand-in on a free port, the test certificate in the store,
    // and message boxes turned off (HKCU\Software\DMSG = nao).
    public sealed class Ambiente : IDisposable
    {
        public readonly SefazServer Sefaz = new SefazServer();
        public readonly string Serial;

        public Ambiente()
        {
            Sefaz.Start(0);
            Serial = TestCertificate.Install();
            Registro("Software", "DMSG", "nao");
        }

        public static void Registro(string chave, params string[] nomesValores)
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(chave))
                for (int i = 0; i < nomesValores.Length; i += 2)
                    k.SetValue(nomesValores[i], nomesValores[i + 1]);
        }

        // Deletes a value, or with no name the whole key, where it exists.
        public static void SemRegistro(string chave, string nome = null)
        {
            if (nome == null)
                Registry.CurrentUser.DeleteSubKeyTree(chave, false);
            else
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(chave, true))
                    k?.DeleteValue(nome, false);
        }

        // The lot file of NfeAutorizacao in dir, with the settings that send it.
        public static string Lote(string dir, string indSinc, string nfe, string tipoAmbiente = "homol", string versaoSchema = "4.00")
        {
            string lote = dir + @"\Lote000000000000000001-env.xml";
            System.IO.File.WriteAllText(lote, "<enviNFe versao=\"4.00\" xmlns=\"" + Documentos.Ns + "\"><idLote>1</idLote><indSinc>" + indSinc + "</indSinc>" + nfe + "</enviNFe>");
            Registro(@"Software\DradaTia\NFe", "VersaoSchema", versaoSchema, "TipoAmbiente", tipoAmbiente, "TipoEnvioNFe", indSinc, "UF", "SP", "StartupPath", dir);
            return lote;
        }

        // Authorizes a signed NF-e through the synchronous lot job and gives its protocol number.
        public string Autorizar(string chave, string destinatario = Documentos.Destinatario)
        {
            string dir = Documentos.Pasta("logs", @"enviadas\envio\temporarias");
            new util().NfeAutorizacao(Serial, Sefaz.Url, Lote(dir, "1", Documentos.NFe(chave, Serial, destinatario)), false);
            return util.RetornaValorTag(System.IO.File.ReadAllText(dir + @"\logs\log_104.txt"), "nProt");
        }

        public void Dispose()
        {
            Sefaz.Stop();
        }
    }

    [CollectionDefinition("sefaz")]
    public class SefazColecao : ICollectionFixture<Ambiente>
    {
    }
}
