/*
 * Sends an NF-e batch file to an authorization web service and turns the reply into a short
 * readable summary. Values in the current user's registry pick the client: a schema 3.10 proxy, a
 * 4.00 production proxy, a 4.00 signing component for any other environment, or an older proxy
 * whose endpoint can be forced by emission type or AmbWS. Each branch reads the batch file, sends
 * its root element and flattens the reply into a string with CDATA markers removed. The shared
 * tail logs that string under its cStat, moves the batch file when the status is 104, and walks
 * the protNFe entries to build the text returned to the caller.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Microsoft.Win32;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Web.Services;
using System.Runtime.CompilerServices;

namespace nfec
{
    /// <summary>
    /// Classe com métodos utilitários para as aplicações relacionadas a NF-e
    /// </summary>
    public partial class util
    {
        /// <summary>
        /// Método para envio de Notas Fiscais Eletrônicas para o ambiente de Produção ou Homologação (utiliza certificado A1)
        /// </summary>
        /// <param name="noSerieCert">Número de Série do Certificado Digital</param>
        /// <param name="hostWS">Host do WebService</param>
        /// <param name="pathLoteXML">Arquivo XML do Lote de NF-e a ser enviado</param>
        /// <param name="trace">Habilitar telas de trace de erro</param>
        /// <returns>Retorno do envio</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String NfeAutorizacao(String noSerieCert, String hostWS, String pathLoteXML, bool trace)
        {
            // The key is opened writable and stays open until near the end, because every branch
            // and the log/move steps read more values from it. If the key is missing, oReg is null
            // and the three guarded reads below fail silently.
            RegistryKey oReg = Registry.CurrentUser.OpenSubKey("Software\\DradaTia\\NFe", true);
            Certificado cert = new Certificado();
            System.Xml.XmlNode retorno;
            String strRetorno;
            // Defaults hold when a value is missing or not numeric, because the empty catch
            // swallows the exception: AmbWS stays 1 and TipoEmissao stays 0.
            int AmbWS = 1;
            try
            {
                AmbWS = Convert.ToInt32(oReg.GetValue("AmbWS").ToString());
            }
            catch
            { }
            int TipoEmissao = 0;
            try
            {
                TipoEmissao = Convert.ToInt32(oReg.GetValue("TipoEmissao").ToString());
            }
            catch
            { }
            // An empty schema matches neither "3.10" nor "4.00", so a missing VersaoSchema falls
            // to the last branch, which then sends an empty versaoDados in its header.
            String schema = String.Empty;
            try
            {
                schema = oReg.GetValue("VersaoSchema").ToString().Trim();
            }
            catch
            { }
            if (schema == "3.10")
            {
                nfec.NFeAutorizacao3.NfeAutorizacao3 oWS = new nfec.NFeAutorizacao3.NfeAutorizacao3();
                nfec.NFeAutorizacao3.nfeCabecMsg oCab = new nfec.NFeAutorizacao3.nfeCabecMsg();
                // The header carries the numeric state code that CodUFIBGE derives from the UF
                // text, together with the schema version read again from the registry.
                oCab.cUF = CodUFIBGE(oReg.GetValue("UF").ToString()).ToString();
                oCab.versaoDados = oReg.GetValue("VersaoSchema").ToString();
                oWS.nfeCabecMsgValue = oCab;
                oWS.Url = hostWS;
                // BuscaNroSerie finds the certificate by serial number. It is attached as the TLS
                // client certificate for this call.
                oWS.ClientCertificates.Add(cert.BuscaNroSerie(noSerieCert, false, trace));
                RegistryKey oReg1 = Registry.CurrentUser.OpenSubKey("Software\\DradaTia\\ProxyRede");
                String proxyRede = @"http://" + oReg1.GetValue("proxyServer").ToString().Trim() + ":" + oReg1.GetValue("proxyPort").ToString();
                String proxyUser = oReg1.GetValue("proxyUser").ToString();
                String proxyPassword = oReg1.GetValue("proxyPassword").ToString();
                oReg1.Close();
                if (proxyRede != String.Empty && proxyUser != String.Empty && proxyPassword != String.Empty)
                {
                    if (trace) MessageBox.Show("Proxy Server: " + proxyRede + " - Proxy User: " + proxyUser + " - Proxy Password: " + proxyPassword, "Configuração de Proxy", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    WebProxy myProxy = new WebProxy();
                    Uri newUri = new Uri(proxyRede);
                    System.Net.NetworkCredential credentialCache = new System.Net.NetworkCredential(proxyUser, proxyPassword);
                    myProxy.Address = newUri;
                    myProxy.Credentials = credentialCache;
                    oWS.Proxy = myProxy;
                }
                String loteXML = String.Empty;
                StreamReader srLoteXML = new StreamReader(pathLoteXML);
                // ReadLine drops line endings, so the batch is joined into one line before
                // parsing. Text split across lines in the file is joined without a separator.
                while (srLoteXML.Peek() >= 0)
                    loteXML += srLoteXML.ReadLine();
                srLoteXML.Close();
                XmlDocument loteXMLDoc = new XmlDocument();
                // LoadXml throws on a malformed batch before anything is sent, so no request is
                // made for such a file.
                loteXMLDoc.LoadXml(loteXML);
                if (trace) MessageBox.Show(loteXMLDoc.DocumentElement.InnerXml, "XML Enviado");
                retorno = oWS.nfeAutorizacaoLote(loteXMLDoc.DocumentElement);
                // When the reply node has no child markup, its text is used instead. Stripping the
                // CDATA markers turns XML wrapped in text back into tags, so RetornaValorTag can
                // find cStat, xMotivo and protNFe in it.
                strRetorno = retorno.InnerXml == String.Empty ? retorno.InnerText : retorno.InnerXml;
                strRetorno = strRetorno.Replace("<![CDATA[", String.Empty).Replace("]]>", String.Empty);
                oWS.Dispose();
            }
            else if (schema == "4.00")
            {
                // Without a TipoAmbiente value the environment defaults to "homol". Only the exact
                // trimmed value "prod" selects the 4.00 proxy class.
                String tipoAmbiente = "homol";
                if (oReg.GetValue("TipoAmbiente") != null)
                    tipoAmbiente = oReg.GetValue("TipoAmbiente").ToString().Trim();
                if (tipoAmbiente == "prod")
                {
                    nfec.NFeAutorizacao4.NFeAutorizacao4 oWS = new nfec.NFeAutorizacao4.NFeAutorizacao4();
                    oWS.Url = hostWS;
                    oWS.ClientCertificates.Add(cert.BuscaNroSerie(noSerieCert, false, trace));
                    RegistryKey oReg1 = Registry.CurrentUser.OpenSubKey("Software\\DradaTia\\ProxyRede");
                    String proxyRede = @"http://" + oReg1.GetValue("proxyServer").ToString().Trim() + ":" + oReg1.GetValue("proxyPort").ToString();
                    String proxyUser = oReg1.GetValue("proxyUser").ToString();
                    String proxyPassword = oReg1.GetValue("proxyPassword").ToString();
                    oReg1.Close();
                    if (proxyRede != String.Empty && proxyUser != String.Empty && proxyPassword != String.Empty)
                    {
                        if (trace) MessageBox.Show("Proxy Server: " + proxyRede + " - Proxy User: " + proxyUser + " - Proxy Password: " + proxyPassword, "Configuração de Proxy", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        WebProxy myProxy = new WebProxy();
                        Uri newUri = new Uri(proxyRede);
                        System.Net.NetworkCredential credentialCache = new System.Net.NetworkCredential(proxyUser, proxyPassword);
                        myProxy.Address = newUri;
                        myProxy.Credentials = credentialCache;
                        oWS.Proxy = myProxy;
                    }
                    String loteXML = String.Empty;
                    StreamReader srLoteXML = new StreamReader(pathLoteXML);
                    while (srLoteXML.Peek() >= 0)
                        loteXML += srLoteXML.ReadLine();
                    srLoteXML.Close();
                    XmlDocument loteXMLDoc = new XmlDocument();
                    loteXMLDoc.LoadXml(loteXML);
                    if (trace) MessageBox.Show(loteXMLDoc.DocumentElement.InnerXml, "XML Enviado");
                    retorno = oWS.nfeAutorizacaoLote(loteXMLDoc.DocumentElement);
                    strRetorno = retorno.InnerXml == String.Empty ? retorno.InnerText : retorno.InnerXml;
                    strRetorno = strRetorno.Replace("<![CDATA[", String.Empty).Replace("]]>", String.Empty);
                    oWS.Dispose();
                }
                else
                {
                    // The non-production 4.00 path uses a component that takes the connection
                    // string, certificate serial, send mode, emission type, trace flag and state
                    // directly. It gets the Certificado helper itself, not a certificate already
                    // found, and no proxy is configured here.
                    nfec.NFeAutorizacao40Dll.CapicomDigSign oWS = new nfec.NFeAutorizacao40Dll.CapicomDigSign();
                    oWS.StrConn = hostWS;
                    oWS.NoSerie = noSerieCert;
                    oWS.IndSinqSinc = oReg.GetValue("TipoEnvioNFe").ToString().Trim();
                    oWS.TipoEmissao = TipoEmissao;
                    oWS.Trace = trace;
                    oWS.UF = oReg.GetValue("UF").ToString().Trim();
                    String loteXML = String.Empty;
                    StreamReader srLoteXML = new StreamReader(pathLoteXML);
                    while (srLoteXML.Peek() >= 0)
                        loteXML += srLoteXML.ReadLine();
                    srLoteXML.Close();
                    XmlDocument loteXMLDoc = new XmlDocument();
                    loteXMLDoc.LoadXml(loteXML);
                    if (trace) MessageBox.Show(loteXMLDoc.DocumentElement.InnerXml, "XML Enviado");
                    // The service to call is passed as an enum value together with the batch root.
                    // The reply is flattened the same way as in the proxy branches.
                    retorno = oWS.nfeAutorizacaoLoteXml(nfec.NFeAutorizacao40Dll.NFeServicos.NFeAutorizacao, loteXMLDoc.DocumentElement, cert);
                    strRetorno = retorno.InnerXml == String.Empty ? retorno.InnerText : retorno.InnerXml;
                    strRetorno = strRetorno.Replace("<![CDATA[", String.Empty).Replace("]]>", String.Empty);
                }
            }
            else
            {
                // This branch also serves any schema other than "3.10" and "4.00", using the
                // schema string as the header version.
                nfec.NFeAutorizacao.NfeAutorizacao oWS = new nfec.NFeAutorizacao.NfeAutorizacao();
                nfec.NFeAutorizacao.nfeCabecMsg oCab = new nfec.NFeAutorizacao.nfeCabecMsg();
                oCab.cUF = CodUFIBGE(oReg.GetValue("UF").ToString()).ToString();
                oCab.versaoDados = schema;
                oWS.nfeCabecMsgValue = oCab;
                //Ajustado para considerar os datacenters MG / AM
                if (TipoEmissao == 6)
                {
                    // TipoEnvioNFe "1" picks the first endpoint of each pair. This read has no
                    // guard and throws if the value is missing.
                    if (oReg.GetValue("TipoEnvioNFe").ToString() == "1")
                        oWS.Url = @"https://nfe.sefaz.mg.gov.br/nfe2/services/nfeHomologacao";
                    else
                        oWS.Url = @"https://nfe.sefaz.mg.gov.br/nfe2/services/NfeAutorizacao";
                    if (trace) MessageBox.Show("TipoEmissao6", "Alerta NF-e", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                else if (TipoEmissao == 7)
                {
                    if (oReg.GetValue("TipoEnvioNFe").ToString() == "1")
                        oWS.Url = @"https://homologacao.nfe.sefaz.mg.gov.br/nfe2/services/nfeHomologacao";
                    else
                        oWS.Url = @"https://h_nfe.fazenda.mg.gov.br/nfe2/services/NfeAutorizacao";
                    if (trace) MessageBox.Show("TipoEmissao7", "Alerta NF-e", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                else if (AmbWS >= 900)
                {
                    if (oReg.GetValue("TipoEnvioNFe").ToString() == "1")
                        oWS.Url = @"https://nfe.sefaz.am.gov.br/services2/services/NfeAutorizacao";
                    else
                        oWS.Url = @"https://nfe.sefaz.am.gov.br/services2/services/NfeAutorizacao";
                    if (trace) MessageBox.Show("AmbWS >= 900 - " + AmbWS.ToString(), "Alerta NF-e", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                else
                {
                    oWS.Url = hostWS;
                }
                RegistryKey oReg1 = Registry.CurrentUser.OpenSubKey("Software\\DradaTia\\ProxyRede");
                String proxyRede = @"http://" + oReg1.GetValue("proxyServer").ToString().Trim() + ":" + oReg1.GetValue("proxyPort").ToString();
                String proxyUser = oReg1.GetValue("proxyUser").ToString();
                String proxyPassword = oReg1.GetValue("proxyPassword").ToString();
                oReg1.Close();
                if (proxyRede != String.Empty && proxyUser != String.Empty && proxyPassword != String.Empty)
                {
                    if (trace) MessageBox.Show("Proxy Server: " + proxyRede + " - Proxy User: " + proxyUser + " - Proxy Password: " + proxyPassword, "Configuração de Proxy", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    WebProxy myProxy = new WebProxy();
                    Uri newUri = new Uri(proxyRede);
                    System.Net.NetworkCredential credentialCache = new System.Net.NetworkCredential(proxyUser, proxyPassword);
                    myProxy.Address = newUri;
                    myProxy.Credentials = credentialCache;
                    oWS.Proxy = myProxy;
                }
                // Here the certificate is attached after the endpoint and proxy are set. It is the
                // same serial-number lookup as in the other proxy branches.
                oWS.ClientCertificates.Add(cert.BuscaNroSerie(noSerieCert, false, trace));
                String loteXML = String.Empty;
                StreamReader srLoteXML = new StreamReader(pathLoteXML);
                while (srLoteXML.Peek() >= 0)
                    loteXML += srLoteXML.ReadLine();
                srLoteXML.Close();
                XmlDocument loteXMLDoc = new XmlDocument();
                loteXMLDoc.LoadXml(loteXML);
                if (trace) MessageBox.Show(loteXMLDoc.DocumentElement.InnerXml, "XML Enviado");
                retorno = oWS.nfeAutorizacaoLote(loteXMLDoc.DocumentElement);
                strRetorno = retorno.InnerXml == String.Empty ? retorno.InnerText : retorno.InnerXml;
                strRetorno = strRetorno.Replace("<![CDATA[", String.Empty).Replace("]]>", String.Empty);
                oWS.Dispose();
            }
            // The trace shows the raw reply text, before flattening and CDATA removal.
            if (trace) MessageBox.Show(retorno.InnerText, "XML Retorno");
            // The log goes under the StartupPath registry value, or under the application folder
            // when that value is empty. The file is named after the reply's cStat, for example
            // logs\log_104.txt. The StreamWriter overwrites an existing file, so only the latest
            // reply is kept for each status. The logs folder must already exist.
            StreamWriter srcLog = new StreamWriter((oReg.GetValue("StartupPath").ToString() == String.Empty ? Application.StartupPath : oReg.GetValue("StartupPath").ToString()) + "\\logs\\log_" + RetornaValorTag(strRetorno, "cStat") + ".txt");
            srcLog.WriteLine("SCHEMA: " + schema + "\n" + strRetorno + "\n");
            srcLog.Close();
            // Only a batch cStat of 104 (the first cStat of the reply) moves the file.
            if (RetornaValorTag(strRetorno, "cStat") == "104")
            {
                // The receipt part of the new name is the 20 characters right after the last
                // backslash of the batch path. A file name shorter than 20 characters makes
                // Substring throw.
                String nroRecibo = pathLoteXML.Substring(pathLoteXML.LastIndexOf("\\") + 1, 20);
                // The batch moves to enviadas\envio\temporarias as Lote_<those 20
                // characters>_104.xml. File.Move throws if a file with that name is already there,
                // and then the summary below is never built.
                File.Move(pathLoteXML, (oReg.GetValue("StartupPath").ToString() == String.Empty ? Application.StartupPath : oReg.GetValue("StartupPath").ToString()) + "\\enviadas\\envio\\temporarias\\Lote_" + nroRecibo + "_" + RetornaValorTag(strRetorno, "cStat") + ".xml");
            }
            // No registry values are read after this point. ParametroConfig in the loop is a
            // separate lookup.
            oReg.Close();
            String strRetornoLote = String.Empty;
            // The batch-level reason is read once, before the loop trims the reply. Its trailing
            // newline separates it from the per-note lines that follow.
            String strxMotivo = RetornaValorTag(strRetorno, "xMotivo").Trim().Replace("\r", String.Empty);
            if (strxMotivo != String.Empty)
                strxMotivo = strxMotivo + "\n";
            // Each pass cuts strRetorno to the text starting 10 characters after the current
            // "<protNFe", so later tag lookups see the next note's values. The loop ends when no
            // further "<protNFe" appears after position 0.
            while (strRetorno.IndexOf("<protNFe") > 0)
            {
                // nRec is read before the cut, so each pass records the first nRec still in the
                // remaining text.
                strRetornoLote += RetornaValorTag(strRetorno, "nRec") + "\n";
                strRetorno = strRetorno.Substring(strRetorno.IndexOf("<protNFe") + 10, strRetorno.Length - (strRetorno.IndexOf("<protNFe") + 10));
                // With POSSUI_ASSINATURA_ESP set to "1", the line labelled "Chave de Acesso" holds
                // the chNFe value; otherwise it holds the note's cStat.
                if (ParametroConfig("POSSUI_ASSINATURA_ESP", "") == "1")
                    strRetornoLote = strRetornoLote + "Chave de Acesso: " + RetornaValorTag(strRetorno, "chNFe") + "\n";
                else
                    strRetornoLote = strRetornoLote + "Chave de Acesso: " + RetornaValorTag(strRetorno, "cStat") + "\n";
                if (RetornaValorTag(strRetorno, "xMotivo") != String.Empty)
                    strRetornoLote = strRetornoLote + RetornaValorTag(strRetorno, "xMotivo") + "\n";
            }
            if (trace) MessageBox.Show(strRetornoLote, "XML Retorno");
            // Removes those exact protNFe opening fragments, each followed by a newline, wherever
            // they appear in the built text.
            strRetornoLote = strRetornoLote.Replace("<protNFe versao=\"2.00\">\n", String.Empty).Replace("<protNFe versao=\"1.10\">\n", String.Empty);
            // When no protNFe entry was found, the caller gets the reply's plain text. Otherwise
            // it gets the batch reason followed by the per-note lines.
            return strRetornoLote == String.Empty ? retorno.InnerText : strxMotivo + strRetornoLote;
        }

    }
}
