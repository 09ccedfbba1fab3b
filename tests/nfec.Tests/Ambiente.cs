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
