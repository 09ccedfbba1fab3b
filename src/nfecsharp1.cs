using System;
using System.Net.NetworkInformation;

namespace nfec
{
    /// <summary>
    /// Base class of nfecsharp: the members its partial files call and do not define.
    /// </summary>
    public class nfecsharp1
    {
        // Registry key of the nfecsharp settings (the same key DistribuicaoNFe opens).
        protected const string keyGerenciador = @"Software\nfec";

        /// <summary>
        /// The licence check of util.Autentica, answered as true or false instead of an exception.
        /// </summary>
        public bool ValidaLicenca()
        {
            try
            {
                return util.Autentica();
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected bool VerificaConexaoInternet()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        protected string RetornoStatus(string cStat, string xMotivo)
        {
            return (cStat + " " + xMotivo).Trim();
        }

        protected bool IsURL(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Text between the tag as given (e.g. "&lt;nRec&gt;") and its closing tag; empty when absent.
        /// </summary>
        protected string ExtrairNFe(string xml, string tag)
        {
            int ini = xml.IndexOf(tag);
            if (ini < 0)
                return string.Empty;
            ini += tag.Length;
            int fim = xml.IndexOf(tag.Insert(1, "/"), ini);
            return fim < 0 ? string.Empty : xml.Substring(ini, fim - ini);
        }
    }
}
