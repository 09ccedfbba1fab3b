using Microsoft.Win32;
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using System.Dynamic;
using nfec.NFeRecepcao2;
using System.ServiceModel;
using System.IO.Compression;
using nfec.NfeConsultaDest;
using nfec.NfeDownloadNF;

namespace nfec
{
    /// <summary>
    /// Classe principal com métodos para emissão de NF-e / NFC-e 4.0 - SEFAZ Nacional
    /// </summary>
    public partial class util
    {
        #region 58 - NfeConsultaDest - Service Consulta de NF-e Destinadas

        /// <summary>
        /// Sends the query in the file at Path to hostWS over SOAP 1.2 with the client certificate,
        /// writes the reply to ConsultaNFDestResp.xml in the PastaGeral folder and returns cStat,
        /// xMotivo and xNome run together. A missing registry key or value fails with
        /// NullReferenceException before any call is made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string NFeConsultaDest(string noSerieCert, string hostWS, string Path, bool trace)
        {
            // The key is opened for writing but only read and never closed here; if Software\NFEC
            // is absent this is null and the PastaGeral lookup further down throws.
            RegistryKey SubKeyRoot = Registry.CurrentUser.OpenSubKey(@"Software\NFEC", true);

            // foi necessario informar o certificado selecionado            
            Certificado oCert = new Certificado();

            nfec.NfeConsultaDest.NFeConsultaDest oRecep = new nfec.NfeConsultaDest.NFeConsultaDest();

            nfec.NfeConsultaDest.nfeCabecMsg oCabec = new nfec.NfeConsultaDest.nfeCabecMsg();
            // The UF in the header comes from configuration, not from the document being sent, so
            // both must name the same state.
            oCabec.cUF = CodUFIBGE(ParametroConfig(@"SOFTWAREnfecUF", "")).ToString();
            // Header version for this service; the reply file's nfeCabecMsg carries this same
            // value.
            oCabec.versaoDados = "4.00";
            //

            // url do webserice
            oRecep.Url = hostWS;
            //

            // declara objeto soap de cabecalho
            oRecep.nfeCabecMsgValue = oCabec;
            //

            // se tiver proxy
            // informar se é necessario  uma autenticação maior e o dominio
            // tem que ser configurado um de cada vez (tanto proxy como autenticacao)
            Microsoft.Win32.RegistryKey SubKeyRootSenha = Registry.CurrentUser.OpenSubKey(@"Software\NFEC\Senha");

            string wproxy = @"http://" + SubKeyRootSenha.GetValue("Proxy").ToString() + ":" + SubKeyRootSenha.GetValue("PortaProxy").ToString();
            string wProxyUser = SubKeyRootSenha.GetValue("UsuarioProxy").ToString();
            string wProxyPasw = SubKeyRootSenha.GetValue("SenhaProxy").ToString();
            SubKeyRootSenha.Close();

            // All of address, user and password are needed; with any one empty the service uses
            // the default system proxy.
            if (wproxy != string.Empty && wProxyUser != string.Empty && wProxyPasw != string.Empty)
            {
                // Trace mode shows the proxy password in clear text.
                if (trace) MessageBox.Show($"Proxy: {wproxy}\n" +
                        $"Usuario: {wProxyUser}\n" +
                        $"Senha: {wProxyPasw}", "Proxy Configuração Verifique", MessageBoxButtons.OK, MessageBoxIcon.Information);
                WebProxy wp = new WebProxy();
                Uri newUri = new Uri(wproxy);
                wp.Address = newUri;

                System.Net.NetworkCredential nc = new System.Net.NetworkCredential(wProxyUser, wProxyPasw);
                wp.Credentials = nc;

                oRecep.Proxy = wp;
            }
            //

            // passando o certificado - se nao tiver aborta a chamada
            oRecep.ClientCertificates.Add(oCert.BuscaNroSerie(noSerieCert, false, trace));
            //

            // le o xml para envio
            XmlDocument doc = new XmlDocument();
            if (trace) MessageBox.Show($"Path:\n{Path}", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            doc.Load(Path);
            //

            // faz a chamada e recupera o xml de resposta
            oRecep.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
            // The root element of the loaded file becomes the body of the request as it stands; no
            // validation is done first.
            System.Xml.XmlNode oRetorno = oRecep.nfeConsultaNFDest(doc.DocumentElement);
            if (trace) MessageBox.Show($"Retorno:\n{oRetorno.InnerXml}", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            //

            // recupera a string de retorno Xml
            string xmlLote = oRetorno.InnerXml;

            // grava o xml de retorno em um arquivo na pasta definida no registro 
            string pathArqResp = ((SubKeyRoot.GetValue("PastaGeral").ToString() == string.Empty) ? Application.StartupPath : SubKeyRoot.GetValue("PastaGeral").ToString()) + @"\ConsultaNFDestResp.xml";
            // Overwrites the same file on every call, so each query replaces the last reply.
            StreamWriter arq = new StreamWriter(pathArqResp);
            // The reply is wrapped in a synthetic nfeResultMsg with a header so the saved file
            // keeps a single root.
            arq.WriteLine("<nfeResultMsg><nfeCabecMsg versao=\"" + oCabec.versaoDados + "\"></nfeCabecMsg>" + xmlLote + "</nfeResultMsg>");
            arq.Close();
            //

            return RetornaValorTag(xmlLote, "cStat") + RetornaValorTag(xmlLote, "xMotivo") + ". " + RetornaValorTag(xmlLote, "xNome");
        }
        #endregion 

        #region 65 - NfeDownloadNF - Service Download de NF-e

        /// <summary>
        /// Same flow as NFeConsultaDest with the download service, header version 1.00, and
        /// DownloadNFResp.xml as the output. Returns the path of the saved file instead of status
        /// text, so the caller has to read cStat from that file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string NFeDownloadNF(string noSerieCert, string hostWS, string Path, bool trace)
        {
            RegistryKey SubKeyRoot = Registry.CurrentUser.OpenSubKey(@"Software\NFEC", true);

            // foi necessario informar o certificado selecionado            
            Certificado oCert = new Certificado();

            nfec.NfeDownloadNF.NfeDownloadNF oRecep = new nfec.NfeDownloadNF.NfeDownloadNF();

            nfec.NfeDownloadNF.nfeCabecMsg oCabec = new nfec.NfeDownloadNF.nfeCabecMsg();
            // The UF comes from configuration, as in the query above.
            oCabec.cUF = CodUFIBGE(ParametroConfig(@"SOFTWAREnfecUF", "")).ToString();
            oCabec.versaoDados = "1.00";
            //

            // url do webserice
            oRecep.Url = hostWS;
            //

            // declara objeto soap de cabecalho
            oRecep.nfeCabecMsgValue = oCabec;
            //

            // se tiver proxy
            // informar se é necessario  uma autenticação maior e o dominio
            // tem que ser configurado um de cada vez (tanto proxy como autenticacao)

            Microsoft.Win32.RegistryKey SubKeyRootSenha = Registry.CurrentUser.OpenSubKey(@"Software\NFEC\Senha");

            // As above, this string is never empty, so the proxy hinges on the user and password
            // alone.
            string wproxy = @"http://" + SubKeyRootSenha.GetValue("Proxy").ToString() + ":" + SubKeyRootSenha.GetValue("PortaProxy").ToString();
            string wProxyUser = SubKeyRootSenha.GetValue("UsuarioProxy").ToString();
            string wProxyPasw = SubKeyRootSenha.GetValue("SenhaProxy").ToString();
            SubKeyRootSenha.Close();

            if (wproxy != string.Empty && wProxyUser != string.Empty && wProxyPasw != string.Empty)
            {
                if (trace) MessageBox.Show(@"Proxy: " + wproxy +
                      "\nUsuario: " + wProxyUser +
                      "\nSenha: " + wProxyPasw, "Proxy Configuração Verifique", MessageBoxButtons.OK, MessageBoxIcon.Information);
                WebProxy wp = new WebProxy();
                Uri newUri = new Uri(wproxy);
                wp.Address = newUri;

                System.Net.NetworkCredential nc = new System.Net.NetworkCredential(wProxyUser, wProxyPasw);
                wp.Credentials = nc;

                oRecep.Proxy = wp;
            }
            //


            // passando o certificado - se nao tiver aborta a chamada
            oRecep.ClientCertificates.Add(oCert.BuscaNroSerie(noSerieCert, false, trace));
            //


            // le o xml para envio
            XmlDocument doc = new XmlDocument();
            if (trace) MessageBox.Show($"Path:\n{Path}", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            doc.Load(Path);
            //

            // faz a chamada e recupera o xml de resposta
            oRecep.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
            // The reply may carry the invoice XML itself; it is kept only in the file written
            // below.
            System.Xml.XmlNode oRetorno = oRecep.nfeDownloadNF(doc.DocumentElement);
            if (trace) MessageBox.Show($"Retorno:\n{oRetorno.InnerXml}", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            //

            // recupera a string de retorno Xml
            string xmlLote = oRetorno.InnerXml;

            // grava o xml de retorno em um arquivo na pasta definida no registro 
            string pathArqResp = ((SubKeyRoot.GetValue("PastaGeral").ToString() == string.Empty) ? Application.StartupPath : SubKeyRoot.GetValue("PastaGeral").ToString()) + @"\DownloadNFResp.xml";
            // Overwritten on every call.
            StreamWriter arq = new StreamWriter(pathArqResp);
            arq.WriteLine("<nfeResultMsg><nfeCabecMsg versao=\"" + oCabec.versaoDados + "\"></nfeCabecMsg>" + xmlLote + "</nfeResultMsg>");
            arq.Close();
            //

            return pathArqResp;
        }
        #endregion

        #region NfeRecepcao2 - Service de envio de Lote

        /// <summary>
        /// Sends the batch in pathLoteXML. The path taken depends on the registry value
        /// versaodados: "S" uses the header-object client, where contingency settings may replace
        /// hostWS; any other value, or a missing one, sends through the client that takes the
        /// header as a string. Both send header version 4.00. Returns "cStat;xMotivo. nRec" or
        /// "xMotivo. nRec".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string NfeRecepcao(string noSerieCert, string hostWS, string pathLoteXML, bool trace)
        {
            RegistryKey SubKeyRoot = Registry.CurrentUser.OpenSubKey(@"Software\NFEC", true);

            // foi necessario informar o certificado selecionado            
            Certificado oCert = new Certificado();

            string Usasefazvirtual = string.Empty;
            // A missing value or missing key is swallowed, which leaves the string empty and
            // selects the string-header client.
            try { Usasefazvirtual = SubKeyRoot.GetValue("versaodados").ToString().Trim(); } catch { }

            if (Usasefazvirtual == "S")
            {
                nfec.NFeRecepcao2.NfeRecepcao2 oRecep = new nfec.NFeRecepcao2.NfeRecepcao2();

                nfec.NFeRecepcao2.nfeCabecMsg oCabec = new nfec.NFeRecepcao2.nfeCabecMsg();
                // Reads the raw registry value, unlike the query methods that go through
                // ParametroConfig, and throws if the value is missing.
                oCabec.cUF = CodUFIBGE(SubKeyRoot.GetValue("SOFTWAREnfecUF").ToString()).ToString();
                oCabec.versaoDados = "4.00";

                oRecep.nfeCabecMsgValue = oCabec;

                // url do webserice
                int cSVC = 1;
                try
                {
                    // Missing or non-numeric CodigoSVC leaves 1, which falls through to hostWS
                    // below.
                    cSVC = Convert.ToInt32(SubKeyRoot.GetValue("CodigoSVC").ToString());
                }
                catch
                {

                }

                int cTpEmiss = 0;
                try
                {
                    // Missing or non-numeric tpInd leaves 0, so none of the contingency URLs are
                    // chosen.
                    cTpEmiss = Convert.ToInt32(SubKeyRoot.GetValue("tpInd").ToString());
                }
                catch
                {
                }

                if (cTpEmiss == 6)
                {
                    // "H" selects the homologation host; any other value selects production.
                    if (SubKeyRoot.GetValue("SOFTWAREnfecAmbienteEmissao").ToString() == "H")
                        oRecep.Url = @"https://hom.nfce.sefazvirtual.fazenda.gov.br/NFeRecepcao2/NFeRecepcao2.asmx";
                    else
                        oRecep.Url = @"https://nfce.sefazvirtual.fazenda.gov.br/NFeRecepcao2/NFeRecepcao2.asmx";

                    if (trace) MessageBox.Show("Acesso WebServices SEFAZ Virutal RS", "WebServices SEFAZ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (cTpEmiss == 7)
                {
                    if (SubKeyRoot.GetValue("SOFTWAREnfecAmbienteEmissao").ToString() == "H")
                        oRecep.Url = @"https://hom.svrs.rs.gov.br/wsnfe2/services/NfeRecepcao2?wsdl";
                    else
                        oRecep.Url = @"https://nfe.svrs.rs.gov.br/ws/recepcaonfe/recepcaonfe.asmx";

                    if (trace) MessageBox.Show("Acesso WebServices SVrs RS", "WebServices SEFAZ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }


                // A code of 900 or more forces the national environment hosts; below that, hostWS
                // is used unless tpInd 6 or 7 chose a contingency host above.
                if (cSVC >= 900)
                {
                    // SVAN, VCSVC, VCSVAN
                    if (SubKeyRoot.GetValue("SOFTWAREnfecAmbienteEmissao").ToString() == "H")
                        oRecep.Url = @"https://hom.nfe.fazenda.gov.br/NfeRecepcao2/NfeRecepcao2.asmx";
                    else
                        oRecep.Url = @"https://nfe.fazenda.gov.br/NfeRecepcao2/NfeRecepcao2.asmx";

                    if (trace) MessageBox.Show($"Acesso WebServices SVAN - {cSVC.ToString()}", "Sefaz Virtual Ambiente Nacional", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                else if (cTpEmiss != 6 && cTpEmiss != 7)
                {
                    // sefaz autorizadora
                    // webserice
                    oRecep.Url = hostWS;
                }

                //
                Microsoft.Win32.RegistryKey SubKeyRootSenha = Registry.CurrentUser.OpenSubKey(@"Software\NFEC\Senha");

                // The host is trimmed here but the port is not, and the port is not trimmed in the
                // query methods either.
                string wproxy = @"http://" + SubKeyRootSenha.GetValue("Proxy").ToString().Trim() + ":" + SubKeyRootSenha.GetValue("PortaProxy").ToString();
                string wProxyUser = SubKeyRootSenha.GetValue("UsuarioProxy").ToString();
                string wProxyPasw = SubKeyRootSenha.GetValue("SenhaProxy").ToString();
                SubKeyRootSenha.Close();

                if (wproxy != string.Empty && wProxyUser != string.Empty && wProxyPasw != string.Empty)
                {
                    if (trace) MessageBox.Show(@"Proxy: " + wproxy +
                          "\nUsuario: " + wProxyUser +
                          "\nSenha: " + wProxyPasw, "Proxy Configuração Verifique", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    WebProxy wp = new WebProxy();
                    Uri newUri = new Uri(wproxy);
                    wp.Address = newUri;

                    System.Net.NetworkCredential nc = new System.Net.NetworkCredential(wProxyUser, wProxyPasw);
                    wp.Credentials = nc;

                    oRecep.Proxy = wp;
                }
                //

                // passando o certificado - se nao tiver aborta a chamada
                oRecep.ClientCertificates.Add(oCert.BuscaNroSerie(noSerieCert, false, trace));
                //

                // le o xml para envio
                string Path = string.Empty;
                StreamReader arqX = new StreamReader(pathLoteXML);
                // Lines are joined without separators, so a line break inside a text value
                // disappears.
                while (arqX.Peek() >= 0)
                {
                    Path += arqX.ReadLine();
                }
                arqX.Close();

                //
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(Path);
                if (trace) MessageBox.Show(xmldoc.DocumentElement.InnerXml, "");

                // faz a chamada e recupera o xml de resposta
                System.Xml.XmlNode oRetorno = oRecep.nfeRecepcaoLote2(xmldoc.DocumentElement);

                // recupera a string de retorno Xml
                string xmlLote = (oRetorno.InnerXml == string.Empty) ? oRetorno.InnerText : oRetorno.InnerXml;
                // Strips the wrapper element so tag lookups and the saved file see the return
                // content directly.
                xmlLote = xmlLote
                    .Replace("<nfeRecepcaoLote2Result>", string.Empty)
                    .Replace("</nfeRecepcaoLote2Result>", string.Empty);
                oRecep.Dispose();

                if (trace) MessageBox.Show(oRetorno.InnerText, "");

                // grava o xml de retorno em um arquivo na pasta definida no registro 
                string pathArqResp = ((SubKeyRoot.GetValue("PastaGeral").ToString() == string.Empty) ? Application.StartupPath : SubKeyRoot.GetValue("PastaGeral").ToString()) + @"\LoteResp" + RetornaValorTag(xmlLote, "nRec") + ".xml";

                StreamWriter arq = new StreamWriter(pathArqResp);
                arq.WriteLine("<nfeResultMsg><nfeCabecMsg versao=\"" + oCabec.versaoDados + "\"></nfeCabecMsg>" + xmlLote + "</nfeResultMsg>");
                arq.Close();

                if (RetornaValorTag(xmlLote, "cStat") == "107")
                {
                    // Takes 20 characters after the last backslash and throws if the file name is
                    // shorter than 20.
                    string pathLoteRes = pathLoteXML.Substring(pathLoteXML.LastIndexOf(@"\") + 1, 20);

                    // File.Move throws if the lotes folder is missing or the target file already
                    // exists.
                    File.Move(pathLoteXML, ((SubKeyRoot.GetValue("PastaGeral").ToString() == string.Empty) ? Application.StartupPath : SubKeyRoot.GetValue("PastaGeral").ToString()) + @"\lotes\" + pathLoteRes + "-" + RetornaValorTag(xmlLote, "nRec") + ".xml");
                }

                SubKeyRoot.Close();

                // The Replace strips the opening tag in case the lookup leaves it in the result.
                string cStat = RetornaValorTag(xmlLote, "cStat").Trim().Replace("<cStat>", string.Empty);
                if (cStat != string.Empty) cStat = cStat + ";";
                xmlLote = RetornaValorTag(xmlLote, "xMotivo") + ". " + RetornaValorTag(xmlLote, "nRec");
                xmlLote = xmlLote.Replace("<xMotivo>", string.Empty);

                // When the lookups find nothing the text is still ". ", not empty, so the raw
                // InnerText is returned only if RetornaValorTag itself returns something
                // non-empty.
                return (xmlLote == string.Empty) ? oRetorno.InnerText : cStat + xmlLote;
            }
            else
            {
                // This branch uses no proxy, and its header is a string.
                nfec.sefazNfeRecepcao.NfeRecepcao NfeRecepcao = new nfec.sefazNfeRecepcao.NfeRecepcao();

                //
                NfeRecepcao.Url = hostWS;
                NfeRecepcao.ClientCertificates.Add(oCert.BuscaNroSerie(noSerieCert, false, trace));
                // cUF comes from the configured UF, as in the other branch (SP, 35, when it is
                // missing); the version is fixed at 4.00.
                string _cabecMsg = @"<nfeCabecMsg xmlns=""http://www.portalfiscal.inf.br/nfe/wsdl/NfeRecepcao2""><cUF>" + CodUFIBGE(SubKeyRoot.GetValue("SOFTWAREnfecUF", "SP").ToString()) + @"</cUF><versaoDados>4.00</versaoDados></nfeCabecMsg>";
                string _req = string.Empty;
                StreamReader arq = new StreamReader(pathLoteXML);

                while (arq.Peek() >= 0)
                {
                    _req += arq.ReadLine();
                }
                arq.Close();

                if (trace) MessageBox.Show("Cabeçalho:\n" + _cabecMsg + "\n" + _req, "Dados enviado");
                //
                string respLote = NfeRecepcao.nfeRecepcaoLote(_cabecMsg, _req);
                NfeRecepcao.Dispose();

                if (trace) MessageBox.Show(respLote, "Msg Retorno");

                // grava o xml de retorno em um arquivo na pasta definida no registro 
                StreamWriter arqp = new StreamWriter(((SubKeyRoot.GetValue("PastaGeral").ToString() == string.Empty) ? Application.StartupPath : SubKeyRoot.GetValue("PastaGeral").ToString()) + @"\LoteResp" + RetornaValorTag(respLote, "nRec") + ".xml");

                arqp.WriteLine(respLote);
                arqp.Close();

                // Same cStat test and move as the other branch, with the same 20-character
                // requirement.
                if (RetornaValorTag(respLote, "cStat") == "107")
                {
                    string filename = pathLoteXML.Substring(pathLoteXML.LastIndexOf(@"\") + 1, 20);
                    File.Move(pathLoteXML, ((SubKeyRoot.GetValue("PastaGeral").ToString() == string.Empty) ? Application.StartupPath : SubKeyRoot.GetValue("PastaGeral").ToString()) + @"\lotes\" + filename + "-" + RetornaValorTag(respLote, "nRec") + ".xml");
                }

                SubKeyRoot.Close();

                return RetornaValorTag(respLote, "xMotivo") + ". " + RetornaValorTag(respLote, "nRec");
            }
        }
        #endregion
    }
}
