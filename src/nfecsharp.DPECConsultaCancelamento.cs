/*
 * Two public entry points of the partial class that call remote fiscal services. DPECConsulta
 * first checks the license and reads its settings. It then prepares the SOAP client with an
 * optional authenticated proxy and a client certificate, sends a consDPEC query, saves the raw
 * answer to a file and reduces it to "cStat|cStat-xMotivo" text, calling DistribuicaoNFe on status
 * 137 or 138. NfeCancelamento writes a cancellation event XML, signs it with AssinarArquivoXML and
 * hands the signed copy to util.NfeCancelamento. Both methods read the registry key
 * VersoesTAGS.RegTabela and save files under PathSalvar, or under the application folder when
 * PathSalvar is empty.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Net;


using Microsoft.Win32;


namespace nfec  
{
    public partial class nfecsharp
    {
        #region Eventos


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DPECConsulta(string chaveRegDPEC)
        {
            // If ValidaLicenca fails, nothing is sent and the fixed "110-Rejeicao" text is
            // returned.
            if (ValidaLicenca())
            {
                string Url = util.ParametroConfig("Url", "");
                string tpAmb = util.ParametroConfig("tpAmb", "");
                // Each setting falls back to the default given as the second argument, so cUF
                // becomes "43" when it is not configured.
                string cUF = util.ParametroConfig("cUF", "43");
                string certificado = util.ParametroConfig("Certificado", "");

                bool mostrarMensagens = false;
                // Message boxes with intermediate data are shown at each step only when tpAmb is
                // exactly "1".
                if (tpAmb == "1") mostrarMensagens = true;
                // Opened writable here but read only later for PathSalvar; it is closed after the
                // response file is written.
                Microsoft.Win32.RegistryKey Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(VersoesTAGS.RegTabela, true);
                Certificado oX509Cert = new Certificado();
                nfec.servicoConsultaDPEC.SCEConsultaRFB Consulta = new nfec.servicoConsultaDPEC.SCEConsultaRFB();
                nfec.servicoConsultaDPEC.sceCabecMsg sceCabecMsg1 = new nfec.servicoConsultaDPEC.sceCabecMsg();
                sceCabecMsg1.versaoDados = "1.00";
                Consulta.sceCabecMsgValue = sceCabecMsg1;
                Consulta.Url = Url;
                Microsoft.Win32.RegistryKey proxy = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Unimake\nfe\proxy");
                string PEnderecoProxy = "http://" + proxy.GetValue("PHost").ToString() + ":" + proxy.GetValue("PPort").ToString();
                string PUsuarioProxy = proxy.GetValue("PUsuario").ToString();
                string PSenhaProxy = proxy.GetValue("PSenha").ToString();
                proxy.Close();
                // A proxy with credentials is attached only when address, user and password are
                // all non-empty; otherwise the client keeps its default connection settings.
                if (PEnderecoProxy != string.Empty && PUsuarioProxy != string.Empty && PSenhaProxy != string.Empty)
                {
                    if (mostrarMensagens) MessageBox.Show("Endereco=" + PEnderecoProxy + Environment.NewLine +
                        "Usuario=" + PUsuarioProxy + Environment.NewLine +
                        "Senha=" + PSenhaProxy, "Proxy", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    WebProxy prox = new WebProxy();
                    Uri newUri = new Uri(PEnderecoProxy);
                    NetworkCredential nc = new NetworkCredential(PUsuarioProxy, PSenhaProxy);
                    prox.Address = newUri;
                    prox.Credentials = nc;
                    Consulta.Proxy = prox;
                }
                // The certificate is looked up from the configured Certificado value and added
                // before the request is sent.
                Consulta.ClientCertificates.Add(oX509Cert.BuscaNroSerie(certificado, false, mostrarMensagens));

                // One consDPEC root in the header's data version holds the configured environment
                // and the key or registration number; DocumentElement is that root.
                string strDados = "<consDPEC xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"" + sceCabecMsg1.versaoDados + "\">";
                strDados = strDados + "<tpAmb>" + tpAmb + "</tpAmb>";
                strDados = strDados + "<cUF xmlns=\"http://www.portalfiscal.inf.br/mdfe\">" + cUF + "</cUF>";

                // A value longer than 15 characters is the 44-digit access key and is sent as
                // chNFe; anything shorter, including an empty string, is sent as the 15-digit
                // DPEC registration number, nRegDPEC.
                if (chaveRegDPEC.Length > 15) strDados = strDados + "<chNFe>" + chaveRegDPEC + "</chNFe>";
                else strDados = strDados + "<nRegDPEC>" + chaveRegDPEC + "</nRegDPEC>";

                strDados = strDados + "</consDPEC>";

                XmlDocument docDPEC = new XmlDocument();
                docDPEC.LoadXml(strDados);
                if (mostrarMensagens) MessageBox.Show(docDPEC.DocumentElement.InnerXml, "XML DPEC Consulta");

                // Only the consDPEC root element is sent, not the XmlDocument itself.
                XmlNode XMLRetorno = Consulta.sceConsultaDPEC(docDPEC.DocumentElement);
                if (mostrarMensagens) MessageBox.Show(XMLRetorno.InnerXml, "XML Retorno");
                Consulta.Dispose();

                // Writes to DPEC<key or registration>-retConsultaDPEC.xml, replacing any existing
                // file, with an XML declaration placed before the response's inner markup.
                StreamWriter swRetorno = new StreamWriter((Key.GetValue("PathSalvar").ToString() == string.Empty ? Application.StartupPath : Key.GetValue("PathSalvar").ToString()) + @"\DPEC" + chaveRegDPEC + @"-retConsultaDPEC.xml");
                swRetorno.WriteLine(@"<?xml version=""1.0"" encoding=""utf-8""?>" + XMLRetorno.InnerXml + "");
                swRetorno.Close();
                Key.Close();

                // When the response has no child markup, its plain text is used instead.
                string RetornoWSString = XMLRetorno.InnerXml == string.Empty ? XMLRetorno.InnerText : XMLRetorno.InnerXml;

                // Removing these namespace declarations lets the tag lookups below match plain
                // element names.
                RetornoWSString = RetornoWSString.Replace(@" xmlns=""http://www.portalfiscal.inf.br/cte""", string.Empty).Replace(@" xmlns=""http://www.portalfiscal.inf.br/mdfe""", string.Empty);


                int inicio = RetornoWSString.IndexOf("<retCTeDistInt");
                // Text before retCTeDistInt is dropped only when the tag appears after position 0;
                // when it is absent (-1) or at the start, the string is kept whole.
                if (inicio > 0) RetornoWSString = RetornoWSString.Substring(inicio);

                string strUltNSU = util.RetornaValorTag(RetornoWSString, "ultNSU").Trim();
                RetornoWSString = Convert.ToString(util.RetornaValorTag(RetornoWSString, "cStat") + "-" + util.RetornaValorTag(RetornoWSString, "xMotivo")).Replace(@" xmlns=""http://www.portalfiscal.inf.br/cte""", string.Empty).Trim();
                // Example: cStat 138, xMotivo M and ultNSU 5 give "138-M - Ult.NSU=5"; without
                // ultNSU the suffix is left off.
                RetornoWSString = RetornoWSString + (strUltNSU == string.Empty ? string.Empty : " - Ult.NSU=" + strUltNSU);

                // Read from the untrimmed response, so it holds the first cStat in the whole
                // answer.
                string cStat = util.RetornaValorTag(XMLRetorno.InnerXml, "cStat").Replace(@" xmlns=""http://www.portalfiscal.inf.br/cte""", string.Empty);
                if (cStat == "137" || cStat == "138")
                {
                    try
                    {
                        // A failure here does not abort the query: its message is appended to the
                        // summary text.
                        this.DistribuicaoNFe(chaveRegDPEC);
                    }
                    catch (Exception ex)
                    {
                        RetornoWSString = RetornoWSString + util.MostrarMensagem(ex.Message, "DistribuicaoNFe");
                    }
                }

                if (cStat != string.Empty)
                    cStat += "|";

                // With the example above, the result is "138|138-M - Ult.NSU=5".
                return RetornoWSString == string.Empty ? XMLRetorno.InnerText : cStat + RetornoWSString;
            }
            else return "110-Rejeicao: Falha na leitura da Licença";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string NfeCancelamento(string chNFe, string nProt, string xJust)
        {
            // This key supplies every setting below and is closed in the finally block on every
            // path.
            Microsoft.Win32.RegistryKey Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(VersoesTAGS.RegTabela, true);
            // Path of the unsigned event, written as PathSalvar\NFe<chNFe>-can.xml and replaced if
            // it already exists.
            string flArq = (Key.GetValue("PathSalvar").ToString() == string.Empty ? Application.StartupPath : Key.GetValue("PathSalvar").ToString()) + @"\NFe" + chNFe + @"-can.xml";
            String RetornoWSString = string.Empty;
            try
            {
                StreamWriter swArquivo = new StreamWriter(flArq, false);
                try
                {
                    swArquivo.WriteLine(@"<?xml version=""1.0"" encoding=""utf-8""?>");
                    // A stored SchemaVersao of "1.10" is sent as versao "1.00"; any other stored
                    // value is used as it is.
                    swArquivo.WriteLine(@"<envEvento xmlns=""http://www.portalfiscal.inf.br/nfe"" versao=""" + (Key.GetValue("SchemaVersao").ToString() == "1.10" ? "1.00" : Key.GetValue("SchemaVersao").ToString()) + @""">");
                    // Id joins "ID", event type 110111, the key and a fixed "02", so a 44-digit
                    // key gives a 54-character Id.
                    swArquivo.WriteLine(@"<infEvento Id=""ID110111" + chNFe + @"02"">");
                    // cOrgao comes from the registry value cUF, not from the util.ParametroConfig
                    // setting used by DPECConsulta.
                    swArquivo.WriteLine(@"<cOrgao>" + Key.GetValue("cUF").ToString() + @"</cOrgao>");
                    swArquivo.WriteLine(@"<tpEvento>110111</tpEvento>");
                    swArquivo.WriteLine(@"<chNFe>" + chNFe + @"</chNFe>"); //chave de 44 número da Nota Fiscal
                    swArquivo.WriteLine(@"<nProt>" + nProt + @"</nProt>");
                    // The justification goes through util.LimpaTexto and then util.CortaTexto with
                    // a limit of 250.
                    swArquivo.WriteLine(@"<xJust>" + util.CortaTexto(util.LimpaTexto(xJust), 250) + @"</xJust>");
                    swArquivo.WriteLine(@"</infEvento>");
                    swArquivo.WriteLine(@"</envEvento>");
                }
                finally
                {
                    // The writer must be closed before signing so that the file on disk is
                    // complete.
                    swArquivo.Close();
                }
                // The signed result is then read from the Assinadas subfolder under the same file
                // name.
                AssinarArquivoXML(flArq, "infEvento");

                string homologa = string.Empty;
                // A missing value makes ToString throw on null; the catch turns that into an empty
                // homologa instead of failing.
                try
                {
                    homologa = Key.GetValue("ambienteHomologacao").ToString().Trim();
                }
                catch
                {
                    homologa = string.Empty;
                }

                util x = new util();
                RetornoWSString = x.NfeCancelamento(Key.GetValue("tpAmb").ToString(), Key.GetValue("MsgVersao").ToString(),homologa,
                    (Key.GetValue("PathSalvar").ToString() == string.Empty ? Application.StartupPath : Key.GetValue("PathSalvar").ToString()) + @"\Assinadas\NFe" + chNFe + @"-can.xml", 
                    Key.GetValue("Certificado").ToString() == "0" ? true : false);
            }
            catch (Exception ex)
            {
                // Any exception, including from signing or the service call, shows a warning with
                // the message and the inputs; the value it returns is then replaced, so the caller
                // always receives "999-Rejeicao: Falha no Schema XML".
                RetornoWSString += util.MostrarMensagem("RetornoWSString = [" + ex.Message + "] " + chNFe + "," + nProt + "," + xJust, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                RetornoWSString = "999-Rejeicao: Falha no Schema XML";
            }
            finally
            {
                Key.Close();
            }
            return RetornoWSString;
        }
        #endregion
    }
}
