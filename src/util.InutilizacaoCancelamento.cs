/*
 * Sends either a number-range disable request (NfeInutilizacao) or a cancellation request
 * (NfeCancelamento) to a SOAP web service and turns the reply into a short status text. Both
 * methods read their settings from one per-user registry key, load the request XML from pathXML,
 * attach a client certificate found by serial number, and use the Modelo value to choose a
 * generated service client. The reply has its XML declaration and default namespace stripped and
 * is saved to the PathXml folder, or to the application start folder when PathXml is empty. The
 * cStat, xMotivo and, for cancellations, nProt values are then read from the reply to build the
 * returned text. Cancellations sent through the "65" branch also write a combined proccancNFe file
 * when cStat is 101 or 102, and then rename the input file with a CANC- prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Web.Services;
using System.IO;
using System.Xml;
using System.Net;

/*------------------------------------------------------------------------------
;Objetivo: Acessar o webservice de inutilização da NFe
;Parametros:  noSerieCert  - Número de série do certificado digital
;             hostWS       - Endereço do host do webservice
;             pathXML      - Endereço do arquivo xml
;             trace        - Ativar a depuração (True/False)
;------------------------------------------------------------------------------*/
namespace nfec
{
    public partial class util
    {
        /// <summary>
        /// Returns "cStat - xMotivo" taken from the service reply, or the reply's inner text when
        /// xMotivo is empty. The reply is written to disk before the text is built.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string NfeInutilizacao(String noSerieCert, String hostWS, String pathXML, Boolean trace)
        {
            Microsoft.Win32.RegistryKey key;
            // Opened writable. The method reads PCN, Modelo, SiglaUF, Ambiente, wsUF and PathXml
            // from this key and closes it only after the reply file is written.
            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VB and VBA Program Settings\\NFe\\SetupNFe", true);

            //Definindo o ambiente para captura do número de série e escolha do certificado digital
            Certificado CertDig = new Certificado();
            // Stays 1 when PCN is missing or not an integer. Only the "65" branch reads it.
            Int32 iUF = 1;

            try
            {
                // Any exception is swallowed here, such as a null key, a missing value or
                // non-numeric text, so iUF keeps its default of 1.
                iUF = Convert.ToInt32(key.GetValue("PCN").ToString());
            }
            catch { }

            // Every branch below assigns this node. The code after the branches reads it.
            XmlNode xmlRetorno;
            String modelo;
            modelo = String.Empty;
            try
            {
                // When Modelo is missing, modelo stays empty and control falls through to the
                // final else branch.
                modelo = key.GetValue("Modelo").ToString().Trim();
            }
            catch { }
            
            // The Modelo registry value picks the web service client; the header's versaoDados is
            // the versao of the request document.
            if (modelo == "65")
            {
                nfec.NFeInutilizacao2.NfeInutilizacao2 ws = new nfec.NFeInutilizacao2.NfeInutilizacao2();
                nfec.NFeInutilizacao2.nfeCabecMsg cabecMsg = new nfec.NFeInutilizacao2.nfeCabecMsg();
                // cUF is the value CodUFIBGE returns for the SiglaUF text, converted to a string.
                cabecMsg.cUF = CodUFIBGE(key.GetValue("SiglaUF").ToString()).ToString();
                ws.nfeCabecMsgValue = cabecMsg;
                //Tratar PCN >=900
                if (iUF >= 900)
                {
                    // Ambiente "1" (production) selects the production address, any other value the
                    // homologation one; hostWS is ignored in this case.
                    if (key.GetValue("Ambiente").ToString() == "1")
                        ws.Url = "https://nfce.fazenda.sp.gov.br/ws/nfeinutilizacao2.asmx";
                    else
                        ws.Url = "https://homologacao.nfce.fazenda.sp.gov.br/ws/nfeinutilizacao2.asmx";
                    // With trace on, a message box shows the PCN value that caused the fixed
                    // address to be used.
                    if (trace)
                        MessageBox.Show("Estado informado : " + iUF.ToString(), "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // When PCN is below 900, the caller's hostWS is the endpoint.
                    ws.Url = hostWS;
                }
                // This is a second, read-only handle to the same key. It is used only for the
                // proxy settings and is closed straight after.
                Microsoft.Win32.RegistryKey key1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VB and VBA Program Settings\\NFe\\SetupNFe");
                String srvProxy = "http://" + key1.GetValue("Server").ToString().Trim() + ":" + key1.GetValue("Porta").ToString();
                String usrProxy = key1.GetValue("User").ToString();
                String pwdProxy = key1.GetValue("Senha").ToString();
                key1.Close();
                // A proxy is assigned only when Server is non-empty and both User and Senha are
                // non-empty. Otherwise the client keeps its default proxy behaviour.
                if (!srvProxy.StartsWith("http://:") && (usrProxy != string.Empty) && (pwdProxy != string.Empty))
                {
                    // The password is masked in the trace message. Only the server and user are
                    // shown.
                    if (trace)
                        MessageBox.Show("Servidor: " + srvProxy + "\nUsuário: " + usrProxy + "\nSenha: ****", "Informações do Proxy", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    WebProxy wp = new WebProxy();
                    Uri uriProxy = new Uri(srvProxy);
                    NetworkCredential proxyCredentials = new NetworkCredential(usrProxy, pwdProxy);
                    wp.Address = uriProxy;
                    wp.Credentials = proxyCredentials;
                    ws.Proxy = wp;
                }
                // The certificate returned by BuscaNroSerie for the given serial number is added
                // to the client certificates presented on the HTTPS connection.
                ws.ClientCertificates.Add(CertDig.BuscaNroSerie(noSerieCert, false, trace));

                XmlDocument oXML = new XmlDocument();
                oXML.Load(pathXML);
                // GetAttribute returns an empty string when the root element has no versao
                // attribute, so versaoDados is then empty.
                cabecMsg.versaoDados = oXML.DocumentElement.GetAttribute("versao");

                if (trace)
                    MessageBox.Show(oXML.DocumentElement.InnerXml, "XML de inutilização");
                // The root element of the loaded document is sent as the SOAP body, and the
                // returned node is kept for parsing.
                xmlRetorno = ws.nfeInutilizacaoNF2(oXML.DocumentElement);
                // The client is disposed only after its reply has been received.
                ws.Dispose();
            }
            else if (modelo == "55")
            {
                // Follows the same steps as the "65" branch but has no PCN override and no proxy
                // setup, so hostWS is always the URL.
                nfec.NFeInutilizacao3.NfeInutilizacao3 ws = new nfec.NFeInutilizacao3.NfeInutilizacao3();
                nfec.NFeInutilizacao3.nfeCabecMsg cabecMsg = new nfec.NFeInutilizacao3.nfeCabecMsg();
                cabecMsg.cUF = CodUFIBGE(key.GetValue("SiglaUF").ToString()).ToString();
                ws.nfeCabecMsgValue = cabecMsg;

                ws.Url = hostWS;
                ws.ClientCertificates.Add(CertDig.BuscaNroSerie(noSerieCert, false, trace));

                XmlDocument oXML = new XmlDocument();
                oXML.Load(pathXML);
                cabecMsg.versaoDados = oXML.DocumentElement.GetAttribute("versao");

                if (trace)
                    MessageBox.Show(oXML.DocumentElement.InnerXml, "XML de inutilização");
                xmlRetorno = ws.nfeInutilizacaoNF(oXML.DocumentElement);

                ws.Dispose();
            }
            else if (modelo == "59")
            {
                // "A" is the default when the wsUF value does not exist.
                String uf = "A";
                if (key.GetValue("wsUF") != null)
                    uf = key.GetValue("wsUF").ToString().Trim();

                // The value "A" calls NFeInutilizacao4 directly. Any other wsUF value goes through
                // ServicoUF.Executar with a ConfigWS.
                if (uf == "A")
                {
                    nfec.NFeInutilizacao4.NFeInutilizacao4 ws = new nfec.NFeInutilizacao4.NFeInutilizacao4();
                    // This sets the protocol process-wide to TLS 1.2 only. It affects later
                    // connections made through ServicePointManager in this process, not only this
                    // call.
                    System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    ws.Url = hostWS;
                    ws.ClientCertificates.Add(CertDig.BuscaNroSerie(noSerieCert, false, trace));

                    XmlDocument oXML = new XmlDocument();
                    // No cabecMsg header is built in this branch. The document is sent as loaded.
                    oXML.Load(pathXML);

                    if (trace)
                        MessageBox.Show(oXML.DocumentElement.InnerXml, "XML de inutilização");
                    xmlRetorno = ws.nfeInutilizacaoNF(oXML.DocumentElement);
                    ws.Dispose();
                }
                else
                {
                    // The ConfigWS collects the URL, certificate serial, Ambiente, emission type,
                    // trace flag and UF. Executar also receives CertDig and the request root.
                    nfec.NfeInutilizacao4UF.ConfigWS wsUF = new nfec.NfeInutilizacao4UF.ConfigWS();
                    wsUF.DefinirUrl(hostWS);
                    wsUF.DefinirNroSerieCert(noSerieCert);
                    wsUF.DefinirAmbiente(key.GetValue("Ambiente").ToString().Trim());
                    // TipoEmissao is fixed at 1 for this request.
                    wsUF.TipoEmissao = 1;
                    wsUF.DefinirTrace(trace);
                    wsUF.UF = key.GetValue("SiglaUF").ToString().Trim();
                    XmlDocument oXML = new XmlDocument();
                    oXML.Load(pathXML);
                    if (trace) MessageBox.Show(oXML.DocumentElement.InnerXml, "XML de inutilização");
                    xmlRetorno = nfec.ServicosUF.ServicoUF.Executar(wsUF, nfec.ServicosUF.ServicoUF.TipoServico.Inutilizacao, oXML.DocumentElement, CertDig);
                } 
            }
            else
            {
                // Any modelo other than "65", "55" or "59", including an empty one, uses this
                // client. It is the only disable branch that shows the reply when tracing.
                nfec.NfeInutilizacao.NfeInutilizacao ws = new nfec.NfeInutilizacao.NfeInutilizacao();
                nfec.NfeInutilizacao.nfeCabecMsg cabecMsg = new nfec.NfeInutilizacao.nfeCabecMsg();
                ws.Url = hostWS;
                ws.ClientCertificates.Add(CertDig.BuscaNroSerie(noSerieCert, false, trace));
                cabecMsg.cUF = CodUFIBGE(key.GetValue("SiglaUF").ToString()).ToString();
                ws.nfeCabecMsgValue = cabecMsg;
                XmlDocument oXML = new XmlDocument();
                oXML.Load(pathXML);
                cabecMsg.versaoDados = oXML.DocumentElement.GetAttribute("versao");
                if (trace)
                    MessageBox.Show(oXML.DocumentElement.InnerXml, "XML de inutilização enviado");
                xmlRetorno = ws.nfeInutilizacaoNF(oXML.DocumentElement);
                if (trace)
                    MessageBox.Show(xmlRetorno.InnerXml, "XML de retorno");
                ws.Dispose();
            }
            
            // A reply node with child markup uses its InnerXml. A node holding only text, such as
            // escaped XML, uses its InnerText instead.
            String strRetorno;
            
            //*************************************************
            //TRATAR QUANDO O RETORNO É INNERTEXT E INNERXML
            //*************************************************
            strRetorno = (xmlRetorno.InnerXml == string.Empty ? xmlRetorno.InnerText : xmlRetorno.InnerXml);
            // Removing the declaration and the default namespace attribute means the saved file
            // and the tag searches below work on text without them.
            strRetorno = strRetorno.Replace("<?xml version=\"1.0\"?>", string.Empty).Replace(" xmlns=\"http://www.portalfiscal.inf.br/nfe\"", string.Empty);
            /************************************************************* 
             *Salvando o arquivo de retorno             
             *************************************************************/

            String pathRetorno = (key.GetValue("PathXml").ToString() == string.Empty ? System.Windows.Forms.Application.StartupPath : key.GetValue("PathXml").ToString()) + "\\";
            // The folder is created when missing, so the writer below does not fail on a new
            // PathXml.
            if (!Directory.Exists(pathRetorno))
                Directory.CreateDirectory(pathRetorno);

            // The name joins the ano, CNPJ, mod, serie and nNFIni values from the reply. For
            // example, "24", "12345678000199", "55", "1" and "10" give
            // "241234567800019955110-retInutNFe.xml". An existing file with that name is
            // overwritten.
            StreamWriter salvaXML = new StreamWriter(pathRetorno + RetornaValorTag(strRetorno, "ano") + RetornaValorTag(strRetorno, "CNPJ") + RetornaValorTag(strRetorno, "mod") + RetornaValorTag(strRetorno, "serie") + RetornaValorTag(strRetorno, "nNFIni") + "-retInutNFe.xml");
            salvaXML.WriteLine(strRetorno);
            salvaXML.Close();
            key.Close();
            String CST;
            // Surrounding spaces and carriage returns are removed, and " - " is added only when a
            // value was found. For example, "102" becomes "102 - ".
            CST = RetornaValorTag(strRetorno, "cStat").Trim().Replace("\r", string.Empty);
            if (CST != string.Empty)
                CST += " - ";
            strRetorno = RetornaValorTag(strRetorno, "xMotivo");
            // When xMotivo is empty, the raw inner text of the reply is returned and the cStat
            // prefix is dropped.
            return (strRetorno == string.Empty ? xmlRetorno.InnerText : CST + strRetorno);
        }//NfeInutilizacao

        //NfeCancelamento: Cancelamento de notas
        //Parametros:  tpAmb        - Tipo de Ambiente (1-produção, 2-Homologação)
        //             noSerieCert  - Numero de série do certificado digital
        //             hostWS       - Host do WebService
        //             pathXML      - Patch do arquivo em xml para enviar
        //             trace        - Ativar/desativar a depuraçao
        //Retorno: resultCanc   - Resultado do Cancelamento
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String NfeCancelamento(String tpAmb, String noSerieCert, String hostWS, String pathXML, Boolean trace)
        {
            Microsoft.Win32.RegistryKey key;
            // This is the same registry key the disable request uses. Each branch closes it after
            // saving the reply.
            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VB and VBA Program Settings\\NFe\\SetupNFe", true);

            Certificado CertDig = new Certificado();

            String modelo = String.Empty;
            try
            {
                // When Modelo is missing, modelo stays empty, which leads to the legacy else
                // branch.
                modelo = key.GetValue("Modelo").ToString().Trim();
            }
            catch { }

            // Only "65" uses the NfeCancelamento2 flow. Every other value, including "55" and
            // "59", goes to the else branch.
            if (modelo == "65")
            {
                nfec.NFeCancelamento2.NfeCancelamento2 cancNFE = new nfec.NFeCancelamento2.NfeCancelamento2();
                nfec.NFeCancelamento2.nfeCabecMsg cabecMsg = new nfec.NFeCancelamento2.nfeCabecMsg();
                cabecMsg.cUF = CodUFIBGE(key.GetValue("SiglaUF").ToString()).ToString();
                cancNFE.nfeCabecMsgValue = cabecMsg;
                // Here PCN is read only inside the "65" branch, with the same default of 1 when it
                // is absent or not numeric.
                Int32 iUF = 1;
                try
                {
                    iUF = Convert.ToInt32(key.GetValue("PCN").ToString());
                }
                catch { }
                //Tratar PCN >=900
                if (iUF >= 900)
                {
                    // Ambiente "1" selects the first fixed address and any other value the second.
                    // hostWS is ignored in this case.
                    if (key.GetValue("Ambiente").ToString() == "1")
                        cancNFE.Url = "https://nfce.fazenda.sp.gov.br/ws/nfecancelamento2.asmx";
                    else
                        cancNFE.Url = "https://hml.nfce.fazenda.sp.gov.br/ws/nfecancelamento2.asmx";
                    if (trace)
                        MessageBox.Show("Estado informado : " + iUF.ToString(), "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    cancNFE.Url = hostWS;
                // The proxy rule matches the disable request: it applies only when Server, User
                // and Senha are all non-empty.
                Microsoft.Win32.RegistryKey key1 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VB and VBA Program Settings\\NFe\\SetupNFe");
                String srvProxy = "http://" + key1.GetValue("Server").ToString().Trim() + ":" + key1.GetValue("Porta").ToString();
                String usrProxy = key1.GetValue("User").ToString();
                String pwdProxy = key1.GetValue("Senha").ToString();
                key1.Close();
                if (!srvProxy.StartsWith("http://:") && (usrProxy != string.Empty) && (pwdProxy != string.Empty))
                {
                    if (trace)
                        MessageBox.Show("Servidor: " + srvProxy + "\nUsuário: " + usrProxy + "\nSenha: ****", "Informações do Proxy", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    WebProxy wp = new WebProxy();
                    Uri uriProxy = new Uri(srvProxy);
                    NetworkCredential proxyCredentials = new NetworkCredential(usrProxy, pwdProxy);
                    wp.Address = uriProxy;
                    wp.Credentials = proxyCredentials;
                    cancNFE.Proxy = wp;
                }
                cancNFE.ClientCertificates.Add(CertDig.BuscaNroSerie(noSerieCert, false, trace));

                XmlDocument oXML = new XmlDocument();
                oXML.Load(pathXML);
                cabecMsg.versaoDados = oXML.DocumentElement.GetAttribute("versao");

                if (trace)
                    MessageBox.Show(oXML.DocumentElement.InnerXml, "XML de cancelamento");

                // The returned node is used both for the saved file and for the fallback text in
                // the return value.
                XmlNode xmlRetorno = cancNFE.nfeCancelamentoNF2(oXML.DocumentElement);
                if (trace)
                    MessageBox.Show(xmlRetorno.InnerXml, "XML de retorno do cancelamento");

                //*************************************************
                //TRATAR QUANDO O RETORNO É INNERTEXT E INNERXML
                //*************************************************
                String strRetorno = (xmlRetorno.InnerXml == string.Empty ? xmlRetorno.InnerText : xmlRetorno.InnerXml);
                strRetorno = strRetorno.Replace("<?xml version=\"1.0\"?>", string.Empty).Replace(" xmlns=\"http://www.portalfiscal.inf.br/nfe\"", string.Empty);

                // The file name uses chNFe read from the request document, not from the reply, and
                // ends in "-retCancNFe.xml".
                StreamWriter salvaXML = new StreamWriter((key.GetValue("PathXml").ToString() == string.Empty ? System.Windows.Forms.Application.StartupPath : key.GetValue("PathXml").ToString()) + "\\" + RetornaValorTag(oXML.DocumentElement.InnerXml, "chNFe") + "-retCancNFe.xml");
                salvaXML.WriteLine(strRetorno);
                salvaXML.Close();
                cancNFE.Dispose();

                // The processed cancellation file is written only for cStat "101" or "102". The
                // input rename below runs for every result.
                if (RetornaValorTag(strRetorno, "cStat") == "101" || RetornaValorTag(strRetorno, "cStat") == "102")
                {
                    try
                    {
                        // Builds a proccancNFe element whose versao attribute is the registry
                        // Versao value. It wraps the request lines and then the stripped reply
                        // inside retCancNFe.
                        StringBuilder salvarXMLNfe = new StringBuilder();
                        salvarXMLNfe.Append("<proccancNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\"");
                        salvarXMLNfe.Append(" versao=\"" + key.GetValue("Versao") + "\">");

                        //Parte do cancelamento
                        StreamReader oXMLB = new StreamReader(pathXML);
                        try
                        {
                            // An XML declaration at the start of a line is removed by the regex so
                            // the request can nest inside the wrapper. ReadLine drops the line
                            // breaks.
                            while (!oXMLB.EndOfStream)
                                salvarXMLNfe.Append(System.Text.RegularExpressions.Regex.Replace(oXMLB.ReadLine(), @"^<\?xml[^>]*\?>", string.Empty));
                        }
                        finally { oXMLB.Close(); }

                        salvarXMLNfe.Append("<retCancNFe>");
                        salvarXMLNfe.Append(strRetorno);
                        salvarXMLNfe.Append("</retCancNFe>");
                        salvarXMLNfe.Append("</proccancNFe>");

                        try
                        {
                            // Processed files go under PathXml\Canceladas\ (the start folder when PathXml
                            // is empty) followed by year and two-digit month, for example Canceladas\202403\.
                            String endArqEnvioProtNfe = (key.GetValue("PathXml").ToString() == string.Empty ? System.Windows.Forms.Application.StartupPath : key.GetValue("PathXml").ToString()) + @"\Canceladas\" + DateTime.Now.Year
                                                                                                               + string.Format("{0:00}", DateTime.Now.Month)
                                                                                                               + "\\";
                            if (!Directory.Exists(endArqEnvioProtNfe))
                                Directory.CreateDirectory(endArqEnvioProtNfe);

                            // This name uses chNFe from the reply, while the retCancNFe file above
                            // took it from the request.
                            salvaXML = new StreamWriter(endArqEnvioProtNfe + RetornaValorTag(strRetorno, "chNFe") + "-procCancNfe.xml");
                            salvaXML.Write(salvarXMLNfe.ToString());
                        }
                        finally { salvaXML.Close(); }//Parte do cancelamento
                    }
                    catch (Exception ex)
                    {
                        // A failure while building or writing the processed file is only shown as
                        // a message. The rename and the return value below still run.
                        MostrarMensagem(ex.Message);
                    }//Tratamento de falhas
                }

                key.Close();
                // This is the index just after the last backslash, or 0 when pathXML has no
                // backslash.
                int iPosData = pathXML.LastIndexOf("\\") + 1;
                // For example, "dir\canc.xml" becomes "dir\CANC-canc.xml".
                String NomeArqOrigem = pathXML.Substring(0, iPosData) + "CANC-" + pathXML.Substring(iPosData, pathXML.Length - iPosData);

                // File.Move throws when the destination exists, so an older CANC- file is deleted
                // first.
                if (File.Exists(NomeArqOrigem))
                    File.Delete(NomeArqOrigem);
                // The input file is moved away whatever cStat was returned.
                File.Move(pathXML, NomeArqOrigem);

                String CST;
                CST = RetornaValorTag(strRetorno, "cStat").Trim().Replace("\r", string.Empty);
                if (CST != string.Empty)
                    CST += " - ";
                String cProt = RetornaValorTag(strRetorno, "nProt");
                // Appends " - nProt: " and the protocol when it is present. For example, cStat
                // "101" with protocol "135" gives "101 - <xMotivo> - nProt: 135".
                strRetorno = RetornaValorTag(strRetorno, "xMotivo") + (cProt == string.Empty ? string.Empty : " - nProt: " + cProt);
                // The code falls back to the raw InnerText only when both xMotivo and nProt are
                // empty.
                return (strRetorno == string.Empty ? xmlRetorno.InnerText : CST + strRetorno);
            }
            else
            {
                // This legacy client takes the header and the body as strings and returns a string
                // rather than an XmlNode.
                nfec.sefazNfeCancelamento.NfeCancelamento cancNFE = new nfec.sefazNfeCancelamento.NfeCancelamento();
                cancNFE.Url = hostWS;
                cancNFE.ClientCertificates.Add(CertDig.BuscaNroSerie(noSerieCert, false, trace));

                // The header is a fixed string with versaoDados 1.07. It is not read from the
                // request document.
                String cabecMsg = "<cabecMsg xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/NFeCancelamento\"><versaoDados>1.07</versaoDados></cabecMsg>";

                String strCanc = string.Empty;
                StreamReader objReader = new StreamReader(pathXML);
                // The lines are joined without line breaks into one string that becomes the
                // message body.
                while (objReader.Peek() >= 0)
                    strCanc += objReader.ReadLine();
                objReader.Close();

                if (trace)
                    MessageBox.Show("CabecMsg: " + cabecMsg + "\nDadosMsg: " + strCanc, "Cancelamento");

                // The reply arrives as a string and is saved without removing the declaration or
                // namespace.
                String xmlRetorno = cancNFE.nfeCancelamentoNF(cabecMsg, strCanc);
                cancNFE.Dispose();

                if (trace)
                    MessageBox.Show(xmlRetorno, "Retorno do cancelamento");

                // The file name uses chNFe found in the request text.
                StreamWriter salvaXML = new StreamWriter((key.GetValue("PathXml").ToString() == string.Empty ? System.Windows.Forms.Application.StartupPath : key.GetValue("PathXml").ToString()) + "\\" + RetornaValorTag(strCanc, "chNFe") + "-retCancNFe.xml");
                salvaXML.WriteLine(xmlRetorno);
                salvaXML.Close();
                key.Close();

                String cProt = RetornaValorTag(xmlRetorno, "nProt");
                // There is no cStat prefix on this path. The result is xMotivo plus an optional
                // nProt, and it is empty when the reply has neither.
                return RetornaValorTag(xmlRetorno, "xMotivo") + (cProt == string.Empty ? string.Empty : " - nProt: " + cProt);
            }
        }

    }
}
