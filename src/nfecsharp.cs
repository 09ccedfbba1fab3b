/*
 * Declares a COM-visible class, registered under a ProgId with an auto-dual interface, that binds
 * native nfedel.dll exports, reads a certificate date from a per-user registry value and validates
 * 14-digit check-digit strings. The constructor runs module initialization and then
 * util.Autentica, so both happen before any method of an instance can be used. Literal strings
 * come from Cadeias.Obtem by index rather than being written inline.
 */
using System;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml.Schema;

namespace nfec
{
    [ComVisible(true)]
    [ProgId("nfec.nfecsharp")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public partial class nfecsharp : nfec.nfecsharp1
    {
        #region "DLLImport"
        /// <summary>
        /// Each import uses stdcall and ANSI marshaling, so string arguments go out as single-byte
        /// character pointers; the signatures must match the native exports.
        /// </summary>
        [DllImport("nfedel.dll", CharSet = CharSet.Ansi, EntryPoint = "ImprimeDanfe", CallingConvention = CallingConvention.StdCall)]
        static extern int ImprimeDanfe(string usuario, string cnpj, int empresa, bool ShowDialog, string Printer);

        [DllImport("nfedel.dll", CharSet = CharSet.Ansi, EntryPoint = "ImprimeDPEC", CallingConvention = CallingConvention.StdCall)]
        static extern int ImprimeDPEC(string usuario, string cnpj, int empresa, string Printer);

        [DllImport("nfedel.dll", CharSet = CharSet.Ansi, EntryPoint = "ImprimeCCe", CallingConvention = CallingConvention.StdCall)]
        static extern bool ImprimeCCe(string usuario, string cnpj, int empresa);
        
        [DllImport("nfedel.dll", CharSet = CharSet.Ansi, EntryPoint = "CarregaFCI", CallingConvention = CallingConvention.StdCall)]
        static extern bool CarregaFCI(string memo, string usuario);
        #endregion

        public nfecsharp()
        {
            ModuleSupport.ModuleInitializer.Initialize();
            util.Autentica();
        }

        public string DataCertificado()
        {
            util u = new util();
            // OpenSubKey returns null if the subkey is missing; the GetValue call on it then
            // throws inside the try, and the empty catch makes the method return an empty string.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Cadeias.Obtem(74), true);
            string DataC = string.Empty;
            try
            {
                DataC = u.NfeDataCert(key.GetValue(Cadeias.Obtem(84)).ToString());
            }
            catch (Exception)
            {

            }
            finally
            {
                // Needed because a missing subkey leaves key null.
                if (key != null)
                    key.Close();
            }

            return DataC;
        }

        public string VersaoDLL()
        {
            return Cadeias.Obtem(124);
        }

        private static bool IsCnpj(string cnpj)
        {
            // A null argument throws here, before the try, so it is not turned into false.
            cnpj = cnpj.Replace(Cadeias.Obtem(140), "");
            cnpj = cnpj.Replace(Cadeias.Obtem(146), "");
            cnpj = cnpj.Replace(Cadeias.Obtem(152), "");
            if (cnpj == Cadeias.Obtem(158))
                return false;

            int[] multiplicador1, soma, resultado;
            string digito = Cadeias.Obtem(190);
            multiplicador1 = new int[14];
            soma = new int[2] { 0, 0 };
            resultado = new int[2] { 0, 0 };
            bool[] cnpjOk = new bool[2] { false, false };
            try
            {
                for (int i = 0; i < 14; i++)
                {
                    // The first sum weights digits 0 to 11 by digito shifted one place; the second
                    // weights digits 0 to 12 by digito unshifted.
                    multiplicador1[i] = int.Parse(cnpj.Substring(i, 1));
                    if (i <= 11)
                        soma[0] += multiplicador1[i] * int.Parse(digito.Substring(i + 1, 1));
                    if (i <= 12)
                        soma[1] += multiplicador1[i] * int.Parse(digito.Substring(i, 1));
                }
                for (int i = 0; i < 2; i++)
                {
                    // Remainder 0 or 1 requires check digit 0, otherwise 11 minus it: a sum of 35
                    // gives 35 % 11 = 2, so digit 12 must be 9.
                    resultado[i] = soma[i] % 11;
                    if ((resultado[i] == 0) || (resultado[i] == 1))
                        cnpjOk[i] = multiplicador1[12 + i] == 0;
                    else
                        cnpjOk[i] = multiplicador1[12 + i] == (11 - resultado[i]);
                }
                return (cnpjOk[0] && cnpjOk[1]);
            }
            catch
            {
                // A non-digit character or fewer than 14 characters makes Parse or Substring throw
                // and ends here.
                return false;
            }
        }
    }
}
