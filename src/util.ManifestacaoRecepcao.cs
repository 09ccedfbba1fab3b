/*
 * Sends an event-reception request, built from an XML file, to a web service and returns the
 * reply. A value under the current user's NFEcloud registry key picks the route. "4.00" uses a
 * generated SOAP client whose header, registry proxy and client certificate are set here. Any
 * other value, or none (treated as "2.00"), configures a ServicoNFe object and hands it to
 * ServicoNFeExecutor. Both routes then save the reply, wrapped in a DFe element, to a statistics
 * file and return its text or markup.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace nfec
{
    public partial class util
    {
        /// <summary>
        /// NoInlining keeps the JIT from inlining this method into its callers, so it stays a
        /// distinct stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ManifestacaoRecepcao(string noSerieCert, string hostWS, string Path, bool trace)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\NFEcloud", true);
            // This default applies when the registry holds no VersaoServico value; only the exact
            // trimmed string "4.00" selects the first branch, so "4.0" takes the else route.
            string versaows = "2.00";
            if (key.GetValue("VersaoServico") != null)
                versaows = key.GetValue("VersaoServico").ToString().Trim();
            Certificado objCert = new Certificado();
            if (versaows == "4.00")
            {
                // This route needs only VersaoServico, so the key is closed here; the else branch
                // still reads TipoEmissao and UF from it before closing.
                key.Close();
                ManifestacaoEvento.RecepcaoEvento ws = new ManifestacaoEvento.RecepcaoEvento();
                ManifestacaoEvento.nfeCabecMsg nfeCabecMsg = new ManifestacaoEvento.nfeCabecMsg();

                // The header carries the numeric state code derived from the configured UF, plus a
                // fixed data version of 1.00 that does not depend on versaows.
                nfeCabecMsg.cUF = CodUFIBGE(ParametroConfig("UF", "")).ToString();
                nfeCabecMsg.versaoDados = "1.00";
                ws.Url = hostWS;
                ws.nfeCabecMsgValue = nfeCabecMsg;
                // Proxy para a chamada do serviço 

                RegistryKey prox = Registry.CurrentUser.OpenSubKey("Software\\NFEcloud\\Proxy");
                string strUrlPROXY = "http://" + prox.GetValue("Proxy").ToString() + ":" + prox.GetValue("Porta").ToString();
                string strUserPROXY = prox.GetValue("Usuario").ToString();
                string strSenhaPROXY = prox.GetValue("Senha").ToString();
                prox.Close();

                // The proxy is set only when the proxy host, user and password are all non-empty;
                // otherwise the client keeps its default proxy.
                if (!strUrlPROXY.StartsWith("http://:") && (strUserPROXY != string.Empty) && (strSenhaPROXY != string.Empty))
                {
                    if (trace)
                        MessageBox.Show("URL Proxy: " + strUrlPROXY + "\r" + "Usuario: " + strUserPROXY + "\r" + "Senha: " + "******", "nfec.dll", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    WebProxy proxyObject = new WebProxy();
                    Uri newUri = new Uri(strUrlPROXY);
                    NetworkCredential myNetworkCredential = new NetworkCredential(strUserPROXY, strSenhaPROXY);
                    proxyObject.Address = newUri;
                    proxyObject.Credentials = myNetworkCredential;
                    ws.Proxy = proxyObject;
                }

                // The certificate found by its serial number is attached to the client for
                // authenticating the HTTPS connection.
                ws.ClientCertificates.Add(objCert.BuscaNroSerie(noSerieCert, false, trace));

                XmlDocument doc = new XmlDocument();
                if (trace)
                    MessageBox.Show("Passou pela Pode apontar no TXT" + Path, "nfec.dll", MessageBoxButtons.OK, MessageBoxIcon.Information);

                doc.Load(Path);
                // The loaded document's root element is sent as the request body, and the reply
                // comes back as a node.
                XmlNode nResult = ws.nfeRecepcaoEvento(doc.DocumentElement);
                if (trace)
                    MessageBox.Show("O xml retornado da nfec e " + nResult.InnerXml, "nfec.dll", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // The file name is appended directly to the configured folder, so that folder
                // value must end with a separator, as the default program folder is given one.
                // Each call overwrites the file.
                StreamWriter SW = new StreamWriter(ParametroConfig("ArqErroRetorno", Application.StartupPath + "\\") + "NFECloud_ESTATISTICA.txt");
                try
                {
                    SW.WriteLine("<DFe>" + nResult.InnerXml + "</DFe>");
                }
                finally
                {
                    SW.Close();
                }

                // If the reply's nodes hold text, that text is returned with its tags stripped; if
                // the text is empty, the markup is returned instead.
                if (nResult.InnerText == string.Empty)
                    return nResult.InnerXml;
                else
                    return nResult.InnerText;
            }
            else
            {
                ServicoNFe webService = new ServicoNFe();
                webService.DefinirUrl(hostWS);
                webService.DefinirNumeroSerie(noSerieCert);

                webService.DefinirVersao(versaows);
                // The stored emission type must parse as an integer, or Convert.ToInt32 throws
                // before any request is sent.
                webService.TipoEmissao = System.Convert.ToInt32(key.GetValue("TipoEmissao").ToString().Trim());
                webService.DefinirTrace(trace);
                webService.UF = key.GetValue("UF").ToString().Trim();
                key.Close();
                XmlDocument doc = new XmlDocument();
                if (trace)
                    MessageBox.Show("Passou pela Pode apontar no TXT" + Path, "nfec.dll", MessageBoxButtons.OK, MessageBoxIcon.Information);
                doc.Load(Path);
                // Unlike the first route, the executor receives the certificate helper object
                // itself rather than a client that already has a certificate attached.
                XmlNode nResult = ServicoNFeExecutor.Executar(webService, TipoServicoNFe.RecepcaoEvento, doc.DocumentElement, objCert);
                if (trace)
                    MessageBox.Show("O xml retornado da nfec e " + nResult.InnerXml, "nfec.dll", MessageBoxButtons.OK, MessageBoxIcon.Information);
                StreamWriter SW = new StreamWriter(ParametroConfig("ArqErroRetorno", Application.StartupPath + "\\") + "NFECloud_ESTATISTICA.txt");
                try
                {
                    SW.WriteLine("<DFe>" + nResult.InnerXml + "</DFe>");
                }
                finally
                {
                    SW.Close();
                }

                if (nResult.InnerText == string.Empty)
                    return nResult.InnerXml;
                else
                    return nResult.InnerText;
            }
        }
    }
}
