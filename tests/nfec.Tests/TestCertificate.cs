using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace nfec.Tests
{
    // Puts a self-signed test certificate, with its private key, into the CurrentUser "MY" store (where
    // Certificado.BuscaNroSerie looks), once per process, and gives its serial number.
    public static class TestCertificate
    {
        const string Senha = "nfecteste";
        static readonly object trava = new object();
        static string serial;

        public static string Install()
        {
            lock (trava)
            {
                if (serial != null) return serial;
                string dir = Path.Combine(Path.GetTempPath(), "nfec-cert-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                try
                {
                    string key = Path.Combine(dir, "key.pem"), crt = Path.Combine(dir, "cert.pem"), pfx = Path.Combine(dir, "cert.pfx");
                    Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -subj \"/CN=nfec teste " + Guid.NewGuid().ToString("N") + "\" -addext \"keyUsage=digitalSignature,nonRepudiation,keyEncipherment\" -keyout \"" + key + "\" -out \"" + crt + "\"");
                    // Mono reads only 3DES/SHA1 PKCS#12.
                    Run("openssl", "pkcs12 -export -in \"" + crt + "\" -inkey \"" + key + "\" -out \"" + pfx + "\" -passout pass:" + Senha + " -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
                    // The store keeps the certificate; certmgr adds its private key.
                    var cert = new X509Certificate2(File.ReadAllBytes(crt));
                    var store = new X509Store("MY", StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadWrite);
                    store.Add(cert);
                    store.Close();
                    // certmgr has been seen to leave a key that the store does not match to the certificate:
                    // import again until the store gives the certificate with its key.
                    for (int i = 0; i < 3 && !ComChave(cert.SerialNumber); i++)
                        Run("certmgr", "-importKey -c -p " + Senha + " My \"" + pfx + "\"");
                    if (!ComChave(cert.SerialNumber))
                        throw new InvalidOperationException("certificado de teste sem chave privada no repositório");
                    serial = cert.SerialNumber;
                }
                finally
                {
                    Directory.Delete(dir, true);
                }
                return serial;
            }
        }

        static bool ComChave(string serie)
        {
            var store = new X509Store("MY", StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var achados = store.Certificates.Find(X509FindType.FindBySerialNumber, serie, false);
                return achados.Count > 0 && achados[0].HasPrivateKey;
            }
            finally
            {
                store.Close();
            }
        }

        static void Run(string exe, string args)
        {
            var psi = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd() + err.Result;
                p.WaitForExit();
                if (p.ExitCode != 0) throw new InvalidOperationException(exe + " " + args + ": " + output);
            }
        }
    }
}
