/*
 * Helpers for building and reading invoice XML text, looking up state codes, reading settings from
 * the current user's registry and showing messages. Settings come from values under HKCU\Software
 * through ParametroConfig: Autentica reads the license key there, and MostrarMensagem reads a flag
 * that decides whether text is shown in a dialog or returned as an error string. LimpaTexto
 * prepares free text for XML by deleting some characters, escaping markup and then passing the
 * trimmed text through RetiraCaracteresEspeciais. RetornaValorTag and retornaXmlTag pull element
 * content out of a string or a file, and TirarAcentos strips accents character by character.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace nfec
{
    public partial class util
    {
        public const string vr = "v7.0.3";
        public static bool ret;
        // Registry key of NfeStatusServico: HKCU\Software, where ParametroConfig reads LAYOUTXSD too.
        public const string BaseKey = "Software";

        /// <summary>
        /// Native license check. CharSet.Auto marshals the strings as UTF-16 on current Windows, so
        /// the DLL entry point must accept wide strings with the stdcall convention.
        /// </summary>
        [DllImport("ass.dll", EntryPoint = "ValidaLicenca", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern bool ValidaLicenca(int versao, string chave, string data, string tok, string id);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Autentica()
        {
            // Passes a fixed version number, a fixed holder string, today's date as yyyyMMdd, the
            // registry path and the KEY setting, which falls back to "1" when it is unset. The
            // method never returns false: a rejected license becomes an exception that callers
            // must catch.
            if (ValidaLicenca(20, "TitularExemplo", System.DateTime.Now.ToString("yyyyMMdd"), "Software", ParametroConfig("KEY", "1"))) return true;
            throw new Exception("Licença inválida ou arquivo danificado");
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so only the 27 upper-case two-letter
        /// abbreviations match, for example "SP" gives 35. Anything else, including "sp", gives 0,
        /// which callers can test for an unknown state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodUFIBGE(string UF)
        {
            //http://www.ibge.gov.br/home/geociencias/default_prod.shtm
            if (UF == "AC") return 12; else if (UF == "AL") return 27; else if (UF == "AM") return 13;
            else if (UF == "AP") return 16; else if (UF == "BA") return 29; else if (UF == "CE") return 23;
            else if (UF == "DF") return 53; else if (UF == "ES") return 32; else if (UF == "GO") return 52;
            else if (UF == "MA") return 21; else if (UF == "MG") return 31; else if (UF == "MS") return 50;
            else if (UF == "MT") return 51; else if (UF == "PA") return 15; else if (UF == "PB") return 25;
            else if (UF == "PE") return 26; else if (UF == "PI") return 22; else if (UF == "PR") return 41;
            else if (UF == "RJ") return 33; else if (UF == "RN") return 24; else if (UF == "RO") return 11;
            else if (UF == "RR") return 14; else if (UF == "RS") return 43; else if (UF == "SC") return 42;
            else if (UF == "SE") return 28; else if (UF == "SP") return 35; else if (UF == "TO") return 17;
            else return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string RetiraCaracteresEspeciais(string e)
        {//Retira os caracteres especiais
            // ee and cc are matched by index and have the same length: each character of ee is
            // replaced by the character at the same position in cc. &, # and ; are kept, as they
            // make up the entities that LimpaTexto writes.
            string ee = "ÀÁÁÃÂÈÉÉÊÌÍÍÎÒÓÓÔÕÙÚÚÛÇÑÝŸ! $'()*+,-./:<=>?@[\\]^_`{|}ý~ç§€£ñ°ª";
            string cc = "AAAAAEEEEIIIIOOOOOUUUUCNYY                             cSEEnoa";
            // cc[ix] is read with the index of ee, so cc must be at least as long as ee or the
            // loop throws IndexOutOfRangeException. ee covers upper-case accented vowels but not
            // lower-case ones such as á, which pass through unchanged; TirarAcentos handles those.
            for (int ix = 0; ix < ee.Length; ix++)
            {
                e = e.Replace(ee[ix].ToString(), cc[ix].ToString());
            }
            return e;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string retornaXmlTag(string path, string tag)
        {
            System.Xml.XmlDocument d = new System.Xml.XmlDocument();
            // With no resolver, DTDs and other external resources named in the file are not
            // fetched while it loads.
            d.XmlResolver = null;
            d.Load(path);
            System.Xml.XmlNodeList lTags = d.GetElementsByTagName(tag);
            // The loop returns on its first pass, so only the first element with that name is
            // used. OuterXml includes the element's own start and end tags, and null means the tag
            // was not found.
            foreach (System.Xml.XmlNode aux in lTags)
            {
                return aux.OuterXml;
            }
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string LimpaTexto(string strTexto)
        {//Compatibilidade TXT -REG+A
            string e = strTexto;

            if (e != null || e != string.Empty)
            {
                // Deletions run before escaping and work on every occurrence, so decimal points
                // disappear too, for example "1.234,56" becomes "1234,56".
                e = e.Replace(".", string.Empty);
                e = e.Replace("\n", string.Empty);
                e = e.Replace("\r", string.Empty);
                e = e.Replace("·", string.Empty);
                e = e.Replace("|", string.Empty);
                e = e.Replace("°", string.Empty);
                e = e.Replace("+", string.Empty);
                e = e.Replace("¨", string.Empty);
                e = e.Replace("¨", string.Empty);
                e = e.Replace("€", string.Empty);
                e = e.Replace("float:left", string.Empty);
                e = e.Replace("´´´´´´", string.Empty);
                e = e.Replace("´", string.Empty);
                e = e.Replace("ª", string.Empty);
                // The ampersand must be escaped before the other entities. If it ran later, the &
                // inside "&lt;" and the others would be escaped a second time.
                e = e.Replace("&", "&amp;");
                e = e.Replace("<", "&lt;");
                e = e.Replace(">", "&gt;");
                e = e.Replace("\"", "&quot;");
                e = e.Replace("'", "&#39;");
            }
            // Trim runs before RetiraCaracteresEspeciais, so whatever that call substitutes at
            // either end of the text stays in the result.
            return RetiraCaracteresEspeciais(e.Trim());
        }

        //Utilizado na montagem do danfe
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CortaTexto(string texto, int digitos)
        {
            // Keeps the first digitos characters, so CortaTexto("ABCDEF", 4) gives "ABCD". A
            // negative digitos makes Substring throw ArgumentOutOfRangeException.
            if (texto.Length > digitos)
                return texto.Substring(0, digitos);
            else
                return texto;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CortaTextoEsquerda(string texto, int digitos)
        {
            // Keeps the last digitos characters instead: CortaTextoEsquerda("12345", 3) starts at
            // index 2 and gives "345".
            if (texto.Length > digitos)
                return texto.Substring(texto.Length - digitos, digitos);
            else
                return texto;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        ///Formata campos com decimais
        public static string FormataValor(string valor,int decimais)
        {
            // Blank input becomes "0", so it formats as zero with the requested decimals, for
            // example "0.00", instead of falling into the catch.
            if (valor.Trim() == string.Empty) valor = "0";

            string separador = String.Empty;
            try
            {

                for (int i = 0; i < decimais; i++)
                    separador += "0";

                // The dot is swapped for a comma before parsing, so this relies on a current
                // culture whose decimal separator is a comma. Example with decimais 2: "12.5"
                // becomes "12,5", parses as 12.5, formats with "#0.00" as "12,50" and is returned
                // as "12.50". Text that does not parse is returned as given.
                return string.Format("{0:#0." + separador + "}", (Convert.ToDouble(valor.Replace(".", ","))))
                        .Replace(",", ".");

            }
            catch (Exception)
            {
                return valor;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RetornaValorTag(string xml, string tag)
        {
            // The tag is inserted into the pattern as is, so characters with regex meaning would
            // change the match. The match runs from the first opening tag to the closing tag that
            // follows it; the opening tag may carry attributes (xmlns, versao), as replies' child
            // elements do.
            Regex expressao = new Regex("<" + tag + "( [^>]*)?>(.*?)</" + tag + ">");
            // Example: tag "cStat" in "<ret><cStat>100</cStat></ret>" gives "100". Without
            // RegexOptions.Singleline the dot does not match a newline, so content that spans
            // lines is not matched and the result is empty.
            Match valor = expressao.Match(xml);

            // With no match, the group is empty, so the method returns an empty string rather than
            // null.
            string inner = valor.Groups[2].Value.Replace("</" + tag + ">", string.Empty)
                             .Replace("<" + tag + ">", string.Empty).Trim();

            return inner;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TirarAcentos(string texto)
        {
            string s = "";
            // Each character is compared with the list and replaced by its plain letter, so "Ação"
            // gives "Acao". Unlisted characters, including ñ and all punctuation, are copied as
            // they are. A null text throws.
            for (int i = 0; i < texto.Length; i++)
            {
                if (texto[i].ToString() == "á")
                    s += "a";
                else if (texto[i].ToString() == "à")
                    s += "a";
                else if (texto[i].ToString() == "ã")
                    s += "a";
                else if (texto[i].ToString() == "â")
                    s += "a";
                else if (texto[i].ToString() == "ä")
                    s += "a";
                else if (texto[i].ToString() == "Á")
                    s += "A";
                else if (texto[i].ToString() == "À")
                    s += "A";
                else if (texto[i].ToString() == "Ã")
                    s += "A";
                else if (texto[i].ToString() == "Â")
                    s += "A";
                else if (texto[i].ToString() == "Ä")
                    s += "A";
                else if (texto[i].ToString() == "é")
                    s += "e";
                else if (texto[i].ToString() == "ê")
                    s += "e";
                else if (texto[i].ToString() == "è")
                    s += "e";
                else if (texto[i].ToString() == "ë")
                    s += "e";
                else if (texto[i].ToString() == "É")
                    s += "E";
                else if (texto[i].ToString() == "Ê")
                    s += "E";
                else if (texto[i].ToString() == "È")
                    s += "E";
                else if (texto[i].ToString() == "Ë")
                    s += "E";
                else if (texto[i].ToString() == "í")
                    s += "i";
                else if (texto[i].ToString() == "ì")
                    s += "i";
                else if (texto[i].ToString() == "ï")
                    s += "i";
                else if (texto[i].ToString() == "Í")
                    s += "I";
                else if (texto[i].ToString() == "Ì")
                    s += "I";
                else if (texto[i].ToString() == "Ï")
                    s += "I";
                else if (texto[i].ToString() == "ó")
                    s += "o";
                else if (texto[i].ToString() == "ò")
                    s += "o";
                else if (texto[i].ToString() == "õ")
                    s += "o";
                else if (texto[i].ToString() == "ô")
                    s += "o";
                else if (texto[i].ToString() == "Ó")
                    s += "O";
                else if (texto[i].ToString() == "Ò")
                    s += "O";
                else if (texto[i].ToString() == "Ô")
                    s += "O";
                else if (texto[i].ToString() == "Õ")
                    s += "O";
                else if (texto[i].ToString() == "ú")
                    s += "u";
                else if (texto[i].ToString() == "ù")
                    s += "u";
                else if (texto[i].ToString() == "ü")
                    s += "u";
                else if (texto[i].ToString() == "Ú")
                    s += "U";
                else if (texto[i].ToString() == "Ù")
                    s += "U";
                else if (texto[i].ToString() == "Ü")
                    s += "U";
                else if (texto[i].ToString() == "ç")
                    s += "c";
                else if (texto[i].ToString() == "Ç")
                    s += "C";
                else
                    s += texto[i].ToString();
            }
            return s;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ParametroConfig(string chave, string chDefault)
        {
            string valorpath = string.Empty;
            // The key is opened read-only. Every setting is a value directly under HKCU\Software,
            // named by chave.
            RegistryKey registry = Registry.CurrentUser.OpenSubKey("Software");

            try
            {
                // A missing value makes GetValue return null and ToString throw. The catch turns
                // that into chDefault, so an unset setting falls back to the default. Numeric
                // registry values come back as their decimal text.
                valorpath = registry.GetValue(chave).ToString();
            }
            catch (Exception)
            {
                valorpath = chDefault;
            }
            finally
            {
                registry.Close();
            }
            return valorpath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string NfeDataCert(string noSerieCert)
        {

            RegistryKey registry = Registry.CurrentUser.OpenSubKey("Software", true);

            Certificado certx = new Certificado();
            // The certificate is located by its serial number in Certificado.BuscaNroSerie, and
            // the registry key opened above is not read here.
            X509Certificate2 cert = certx.BuscaNroSerie(noSerieCert, false,true);
            // GetExpirationDateString formats with the current culture. The first ten characters
            // hold the date only when that culture writes a ten-character date such as dd/MM/yyyy.
            string retorno = cert.GetExpirationDateString().Substring(0, 10);
            registry.Close();
            return retorno;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MostrarMensagem(string text, string caption)
        {
            return MostrarMensagem(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MostrarMensagem(string text)
        {
            return MostrarMensagem(text, "Nagini/NFe", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MostrarMensagem(string text, string caption, MessageBoxButtons btn, MessageBoxIcon icon)
        {
            // DMSG defaults to "sim" when unset. Any other stored value suppresses the dialog and
            // returns the text prefixed with "ERRO:" so the caller can log it; the empty string
            // signals that the message was shown.
            if (util.ParametroConfig("DMSG", "sim") == "sim")
            {
                MessageBox.Show(text, caption, btn, icon);
                return "";
            }
            else
            {
                return "ERRO:" + text + " ";
            }
        }
    }
}
