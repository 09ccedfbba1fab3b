/*
 * Runs the NF-e web service operations behind a licence check, reading settings from the current
 * user's "nfecsharp" registry key. Five of the six methods follow one shape: open the key, read
 * the proxy password (empty when it cannot be read), and pass UF, a path or key, and a test flag
 * (ambiente "2") to the matching method on a new util instance. They close the key in finally. On
 * an exception they show util.MostrarMensagem and return a fixed "-1|..." text. NfeInutilizacao
 * first writes and signs its own request file, while RecepcaoDPEC builds the DPEC SOAP client
 * itself and saves the reply and the sent file to disk.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using nfec.servicoDPEC;

namespace nfec
{
    public partial class nfecsharp
    {
        /// <summary>
        /// Builds the inutilização request for the number range nNFIni..nNFFin, signs it and sends
        /// the signed copy through util.NfeInutilizacao. A justification shorter than 15 characters
        /// returns a message before the registry or disk is touched. Otherwise the result is the
        /// service reply, a signing failure text, or "-1|INUTILIZACAO NÃO PROCESSADA." after an
        /// exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string NfeInutilizacao(string ano, string nNFIni, string nNFFin, string xJust)
        {
            // When ValidaLicenca returns false, nothing runs and the fixed no-licence text is
            // returned.
            if (ValidaLicenca())
            {
                string retorno = string.Empty;
                if (xJust.Length < 15)
                {
                    retorno = "A justificativa deve ter pelo menos 15 digitos!";
                }
                else
                {
                    // The key is opened writable. OpenSubKey returns null for a missing key, and
                    // every value read below is followed by ToString, so the key and its UF, CNPJ,
                    // modelo, serie, pathSalvar, versao and ambiente values must exist.
                    RegistryKey ConfigNFe = Registry.CurrentUser.OpenSubKey(@"nfecsharp", true);
                    // The Id is "ID" + UF code + two-character year + cleaned CNPJ + modelo (D2) +
                    // serie (D3) + nNFIni (D9) + nNFFin (D9). For example, serie "1" and numbers
                    // 10 to 12 add "001000000010000000012". Non-numeric modelo, serie or numbers
                    // make Convert.ToInt32 throw before the try block.
                    string nomeArquivoXML = @"ID" + util.CodUFIBGE(ConfigNFe.GetValue(@"UF").ToString()) + util.CortaTextoEsquerda(ano, 2) + util.LimpaTexto(ConfigNFe.GetValue(@"CNPJ").ToString()) + string.Format(@"{0:D2}", Convert.ToInt32(ConfigNFe.GetValue(@"modelo").ToString())) + string.Format(@"{0:D3}", Convert.ToInt32(ConfigNFe.GetValue(@"serie").ToString())) + string.Format(@"{0:D9}", Convert.ToInt32(nNFIni)) + string.Format(@"{0:D9}", Convert.ToInt32(nNFFin));

                    // An empty pathSalvar falls back to the application folder. The request is
                    // named <Id>-ped-inu.xml there.
                    string pathArquivoXML = (ConfigNFe.GetValue(@"pathSalvar").ToString() == string.Empty ? Application.StartupPath : ConfigNFe.GetValue(@"pathSalvar").ToString()) + @"\" + nomeArquivoXML + @"-ped-inu.xml";

                    try
                    {
                        // Any earlier request with the same Id is removed, so the file holds only
                        // this request.
                        if (File.Exists(pathArquivoXML)) File.Delete(pathArquivoXML);
                        StreamWriter SW = new StreamWriter(pathArquivoXML, false);

                        try
                        {
                            SW.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                            // A versao of "SVRS" is written as "2.00". Any other stored value goes
                            // into the attribute unchanged.
                            SW.WriteLine("<inutNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"" + (ConfigNFe.GetValue(@"versao").ToString() == "SVRS" ? "2.00" : ConfigNFe.GetValue(@"versao").ToString()) + "\">");
                            // The element Id repeats the name built above, so the file name and
                            // the Id always match.
                            SW.WriteLine("<infInut Id=\"" + nomeArquivoXML + "\">");
                            SW.WriteLine("<tpAmb>" + ConfigNFe.GetValue(@"ambiente").ToString() + "</tpAmb>");
                            SW.WriteLine("<xServ>INUTILIZAR</xServ>");
                            SW.WriteLine("<cUF>" + util.CodUFIBGE(ConfigNFe.GetValue(@"UF").ToString()) + "</cUF>");
                            SW.WriteLine("<ano>" + util.CortaTextoEsquerda(ano, 2) + "</ano>");
                            SW.WriteLine("<CNPJ>" + util.LimpaTexto(ConfigNFe.GetValue(@"CNPJ").ToString()) + "</CNPJ>");
                            SW.WriteLine("<mod>" + string.Format(@"{0:D2}", Convert.ToInt32(ConfigNFe.GetValue(@"modelo").ToString())) + "</mod>");
                            // The series is written as stored, so "1" stays "1" here while the Id
                            // carries "001".
                            SW.WriteLine("<serie>" + ConfigNFe.GetValue(@"serie").ToString() + "</serie>");
                            // The numbers are written as passed; only the Id pads them to nine
                            // digits.
                            SW.WriteLine("<nNFIni>" + nNFIni + "</nNFIni>");
                            SW.WriteLine("<nNFFin>" + nNFFin + "</nNFFin>");
                            // The justification is cleaned by util.LimpaTexto here, but the length
                            // check above counted the raw text.
                            SW.WriteLine("<xJust>" + util.LimpaTexto(xJust) + "</xJust>");
                            SW.WriteLine("</infInut></inutNFe>");
                        }
                        finally
                        {
                            // Closing in finally flushes and releases the file before the signer
                            // reads it.
                            SW.Close();
                        }

                        string pathArquivoXMLAss = (ConfigNFe.GetValue(@"pathSalvar").ToString() == string.Empty ? Application.StartupPath : ConfigNFe.GetValue(@"pathSalvar").ToString()) + @"\Assinadas\" + nomeArquivoXML + @"-ped-inu.xml";

                        // Removing an old signed copy first means the existence check below
                        // succeeds only if this signing run wrote the file.
                        if (File.Exists(pathArquivoXMLAss)) File.Delete(pathArquivoXMLAss);
                        // The signer writes the signed copy as Assinadas\<Id>-ped-inu.xml beside
                        // the request. Only that path is checked afterwards.
                        AssinarArquivoXML(pathArquivoXML, @"infInut");

                        if (File.Exists(pathArquivoXMLAss))
                        {
                            util CSServicosNFe = new util();

                            string ProxyPasswd = string.Empty;
                            // A missing ProxyPasswd value makes GetValue return null and ToString
                            // throw. The catch turns that into an empty password.
                            try
                            {
                                ProxyPasswd = ConfigNFe.GetValue(@"ProxyPasswd").ToString().Trim();
                            }
                            catch
                            {
                                ProxyPasswd = string.Empty;
                            }
                            // The signed copy, not the unsigned request, is what gets sent. The
                            // last argument is true only when ambiente is "2".
                            retorno = CSServicosNFe.NfeInutilizacao(ConfigNFe.GetValue(@"UF").ToString(), ProxyPasswd, pathArquivoXMLAss, ConfigNFe.GetValue(@"ambiente").ToString() == "2");
                        }
                        else
                        {
                            retorno = "Nao foi possivel assinar o arquivo do XML! " + pathArquivoXMLAss;
                            // The text returned by MostrarMensagem is appended to the failure
                            // message, and this combined text is returned without a "-1|" prefix.
                            retorno += util.MostrarMensagem(retorno, @"Erro ao assinar o XML da inutilizacão.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    catch (Exception ErroXMLAssinar)
                    {
                        // Errors are reported through MostrarMensagem, and then, as in the other
                        // methods, the caller gets the fixed "-1|" code.
                        retorno += util.MostrarMensagem(@"Ocorreram erros na assinatura do arquivo do XML da inutilização: " + ErroXMLAssinar.Message + @"." + nomeArquivoXML + @" - " + xJust, @"Erro ao assinar o XML da inutilizacão.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        retorno = @"-1|INUTILIZACAO NÃO PROCESSADA.";

                    }
                    finally
                    {
                        // The key stays open during signing and the web call. It is closed here on
                        // every path that reaches the try.
                        ConfigNFe.Close();
                    }
                }

                return retorno;
            }
            else
            {
                return @"Você não possui licença para usar esta função!";
            }
        }


        /// <summary>
        /// Asks for the processing result of a submitted batch by its receipt number nRec. The
        /// ambiente value is passed twice, as text and as the test flag. Any exception gives
        /// "-1|RETORNO NÃO OBTIDO.".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string NfeRetAutorizacao(string nRec)
        {
            if (ValidaLicenca())
            {
                util CSServicosNFe = new util();
                // Opened before the try, so a missing key throws straight to the caller instead of
                // producing the "-1|" code.
                RegistryKey ConfigNFe = Registry.CurrentUser.OpenSubKey(@"nfecsharp", true);
                string retorno = string.Empty;

                try
                {
                    string ProxyPasswd = string.Empty;
                    try
                    {
                        ProxyPasswd = ConfigNFe.GetValue(@"ProxyPasswd").ToString().Trim();
                    }
                    catch
                    {
                        ProxyPasswd = string.Empty;
                    }
                    retorno = CSServicosNFe.NfeRetAutorizacao(ConfigNFe.GetValue(@"ambiente").ToString(), ConfigNFe.GetValue(@"UF").ToString(), ProxyPasswd, nRec, ConfigNFe.GetValue(@"ambiente").ToString() == "2");
                }
                catch (Exception exceptNFe)
                {
                    retorno += util.MostrarMensagem(@"Ocorreram erros no retorno da NFe: " + exceptNFe.Message + @"." + nRec.ToString(), @"Erro ao assinar o XML da inutilizacão.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    retorno = "-1|RETORNO NÃO OBTIDO.";
                }
                finally
                {
                    ConfigNFe.Close();
                }

                return retorno;
            }
            else
            {
                return @"Voce nao possui licenca para usar esta funcao!";
            }
        }


        /// <summary>
        /// Sends the batch file at pathLoteXML through util.NfeAutorizacao. Any exception gives
        /// "-1|AUTORIZACAO NÃO PROCESSADA.".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string NfeAutorizacao(string pathLoteXML)
        {
            if (ValidaLicenca())
            {
                util CSServicosNFe = new util();
                RegistryKey ConfigNFe = Registry.CurrentUser.OpenSubKey(@"nfecsharp", true);
                string retorno = string.Empty;

                try
                {
                    string ProxyPasswd = string.Empty;
                    try
                    {
                        // Unlike the other methods, the password is not trimmed, so surrounding
                        // spaces reach util unchanged.
                        ProxyPasswd = ConfigNFe.GetValue(@"ProxyPasswd").ToString();
                    }
                    catch
                    {
                        ProxyPasswd = string.Empty;
                    }
                    retorno = CSServicosNFe.NfeAutorizacao(ConfigNFe.GetValue(@"UF").ToString(), ProxyPasswd, pathLoteXML, ConfigNFe.GetValue(@"ambiente").ToString() == "2");
                }
                catch (Exception exceptNFe)
                {
                    retorno += util.MostrarMensagem(@"Ocorreram erros na autorização da NFe: " + exceptNFe.Message + @"." + pathLoteXML, @"Erro ao assinar o XML da inutilizacão.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    retorno = @"-1|AUTORIZACAO NÃO PROCESSADA.";
                }
                finally
                {
                    ConfigNFe.Close();
                }
                return retorno;
            }
            else
            {
                return @"Voce nao possui licenca para usar esta funcao!";
            }
        }



        /// <summary>
        /// Sends the batch file at pathLoteXML through util.NfeRecepcao. Its failure code is the
        /// same text NfeAutorizacao returns, so the caller cannot tell the two apart by the code
        /// alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string NfeRecepcao(string pathLoteXML)
        {
            if (ValidaLicenca())
            {
                util CSServicosNFe = new util();
                RegistryKey ConfigNFe = Registry.CurrentUser.OpenSubKey(@"nfecsharp", true);
                string retorno = string.Empty;
                try
                {
                    string ProxyPasswd = string.Empty;
                    try
                    {
                        ProxyPasswd = ConfigNFe.GetValue(@"ProxyPasswd").ToString().Trim();
                    }
                    catch
                    {
                        ProxyPasswd = string.Empty;
                    }
                    retorno = CSServicosNFe.NfeRecepcao(ConfigNFe.GetValue(@"UF").ToString(), ProxyPasswd, pathLoteXML, ConfigNFe.GetValue(@"ambiente").ToString() == "2");
                }
                catch (Exception exceptNFe)
                {
                    retorno += util.MostrarMensagem(@"Ocorreram erros na conexão com a SEFAZ para envio do arquivo da remessa: " + exceptNFe.Message + @"." + pathLoteXML, @"Erro ao assinar o XML da inutilizacão.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    retorno = @"-1|AUTORIZACAO NÃO PROCESSADA.";
                }
                finally
                {
                    ConfigNFe.Close();
                }
                return retorno;
            }
            else
            {
                return @"Voce nao possui licenca para usar esta funcao!";
            }
        }

        /// <summary>
        /// Sends a DPEC file to the SCERecepcaoRFB service and returns "cStat|Id - nRegDPEC". There
        /// is no try block, so failures in the registry, certificate lookup, file reading, XML
        /// parsing, the web call or File.Move propagate to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string RecepcaoDPEC(string pathDPECXml)
        {
            if (ValidaLicenca())
            {
                RegistryKey ConfigNFe = Registry.CurrentUser.OpenSubKey(@"nfecsharp", true);
                Certificado CertificadoDigital = new Certificado();
                // The certificate is looked up with the UF parameter from util.ParametroConfig,
                // with an empty default.
                string NomeCertificado = util.ParametroConfig(@"UF", @"");
                // The service URL comes from the pathDPEC parameter.
                string EndSEFAZ = util.ParametroConfig(@"pathDPEC", @"");
                string TipoAmbiente = util.ParametroConfig(@"ambiente", @"");
                bool Teste_Ativo = false;
                // Test mode turns on the diagnostic message boxes below and is passed to the
                // certificate lookup.
                if (TipoAmbiente == "2") Teste_Ativo = true;

                nfec.servicoDPEC.SCERecepcaoRFB SCERecepcaoRFB = new nfec.servicoDPEC.SCERecepcaoRFB();
                nfec.servicoDPEC.sceCabecMsg SCECabecMsg = new nfec.servicoDPEC.sceCabecMsg();

                // The header version "1.00" is also written as the Versao attribute of the saved
                // reply.
                SCECabecMsg.versaoDados = @"1.00";
                SCERecepcaoRFB.sceCabecMsgValue = SCECabecMsg;
                SCERecepcaoRFB.Url = EndSEFAZ;

                // A second, read-only handle is used just for the proxy values and is closed right
                // after.
                RegistryKey ConfigNFeProxy = Registry.CurrentUser.OpenSubKey(@"nfecsharp");
                string pathProxy = @"http://" + ConfigNFeProxy.GetValue(@"ProxyServer").ToString();
                string ProxyUser = ConfigNFeProxy.GetValue(@"ProxyUser").ToString();
                string ProxyPasswd = ConfigNFeProxy.GetValue(@"ProxyPasswd").ToString();
                ConfigNFeProxy.Close();

                // A proxy is assigned only when user and password are both non-empty. Otherwise
                // the client's Proxy is left untouched.
                if ((pathProxy != string.Empty) && (ProxyUser != string.Empty) && (ProxyPasswd != string.Empty))
                {
                    // The password is masked as "****" even in test mode.
                    if (Teste_Ativo) MessageBox.Show(@"Proxy Server: " + pathProxy + @"    User: " + ProxyUser + @"   Senha: " + @"****", @"Dados de Proxy apurados...", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    WebProxy proxy = new WebProxy();
                    Uri newUri = new Uri(pathProxy);
                    NetworkCredential credenciais = new NetworkCredential(ProxyUser, ProxyPasswd);
                    proxy.Address = newUri;
                    proxy.Credentials = credenciais;
                    SCERecepcaoRFB.Proxy = proxy;
                }
                SCERecepcaoRFB.ClientCertificates.Add(CertificadoDigital.BuscaNroSerie(NomeCertificado, false, Teste_Ativo));

                string DPECXml = string.Empty;

                // ReadLine drops the line breaks and the lines are joined with no separator, so
                // "<a>\r\n<b>" becomes "<a><b>".
                StreamReader reader = new StreamReader(pathDPECXml);
                while (!(reader.Peek() < 0))
                    DPECXml += reader.ReadLine();
                reader.Close();

                // convert xml string into xmlnode
                XmlDocument doc = new XmlDocument();
                // LoadXml throws on malformed content, before any request is sent.
                doc.LoadXml(DPECXml);
                if (Teste_Ativo) MessageBox.Show(doc.DocumentElement.InnerXml, @"Mensagem XML enviada...");

                // *************************************************
                // 3. Iniciar a comunicação com a SEFAZ e receber o XML do retorno
                // *************************************************
                XmlNode RetornoXML = SCERecepcaoRFB.sceRecepcaoDPEC(doc.DocumentElement);
                // The reply is taken as InnerXml when the node has inner markup, otherwise as its
                // plain InnerText.
                string RetornoNFeStr = RetornoXML.InnerXml == string.Empty ? RetornoXML.InnerText : RetornoXML.InnerXml;

                // The client is disposed here, but RetornoXML is still read below.
                SCERecepcaoRFB.Dispose();

                if (Teste_Ativo) MessageBox.Show(RetornoXML.InnerText, @"Mensagem no retorno...");

                // save retorno nfe in file for histori

                StreamWriter SW_2;

                // The reply is always saved. When it has no <nRegDPEC>, the file name ends in
                // "retDPEC_.xml", depending on what ExtrairNFe returns, and earlier such files are
                // overwritten.
                SW_2 = new StreamWriter((ConfigNFe.GetValue(@"pathSalvar").ToString() == string.Empty ? Application.StartupPath : ConfigNFe.GetValue(@"pathSalvar").ToString()) + @"\retDPEC_" + ExtrairNFe(RetornoNFeStr, "<nRegDPEC>") + @".xml", false);

                // The saved file wraps the reply in a retDPEC element carrying the header version.
                SW_2.WriteLine(@"<retDPEC Versao=""" + SCECabecMsg.versaoDados + @""">" + RetornoNFeStr + @"</retDPEC>");
                SW_2.Close();

                // The test is "> 0", so a tag at position 0 does not count. Only a reply carrying
                // a DPEC registration number moves the sent file.
                if (RetornoNFeStr.IndexOf("<nRegDPEC>") > 0)
                {
                    // The name keeps at most 20 characters after the last backslash; a shorter file
                    // name is kept whole.
                    String pathnomeArquivoSalvar = pathDPECXml.Substring(pathDPECXml.LastIndexOf(@"\") + 1);
                    // For example, a file named "ABCDEFGHIJKLMNOPQRSTUVWXYZ.xml" is kept as
                    // "ABCDEFGHIJKLMNOPQRST".
                    pathnomeArquivoSalvar = pathnomeArquivoSalvar.Substring(0, Math.Min(20, pathnomeArquivoSalvar.Length));
                    // File.Move throws if the target already exists, for example when the same
                    // registration number is saved twice.
                    File.Move(pathDPECXml, (ConfigNFe.GetValue(@"pathSalvar").ToString() == string.Empty ? Application.StartupPath : ConfigNFe.GetValue(@"pathSalvar").ToString()) + @"\" + pathnomeArquivoSalvar + @"-envDPEC_" + ExtrairNFe(RetornoNFeStr, "<nRegDPEC>") + @".xml");
                }

                // The writable key is closed only here, after the files are saved or moved.
                ConfigNFe.Close();

                //validar o retorno do SEFAZ sem gravar o retorno
                string CStatAux = ExtrairNFe(RetornoNFeStr, @"<cStat>").Trim().Replace("\r\n", @"");

                // The status code, when present, is followed by "|", giving "cStat|Id - nRegDPEC".
                // This matches the "code|text" form used by the other methods.
                if (CStatAux != "") CStatAux += "|";

                // If ExtrairNFe yields "124" for cStat, "X1" for Id and "9" for nRegDPEC, the
                // method returns "124|X1 - 9".
                RetornoNFeStr = ExtrairNFe(RetornoNFeStr, "<Id>") + @" - " + ExtrairNFe(RetornoNFeStr, "<nRegDPEC>");

                // Line breaks inside the extracted values are removed so the result stays on one
                // line.
                RetornoNFeStr = RetornoNFeStr.Replace("\r\n", "");

                // When both Id and nRegDPEC are empty, the string is still " - ", so the InnerText
                // fallback is never taken.
                return RetornoNFeStr == string.Empty ? RetornoXML.InnerText : CStatAux + RetornoNFeStr;
            }
            else
            {
                return @"Voce nao possui licenca para usar esta funcao!";
            }
        }



        /// <summary>
        /// Asks for the status of the NF-e with access key chNFe through util.NfeConsulta. Every
        /// exception, including a network failure, is reported as "-1|FORMATO DA CHAVE INVÁLIDO".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string NfeConsulta(string chNFe)
        {
            if (ValidaLicenca())
            {
                util CSServicosNFe = new util();
                RegistryKey ConfigNFe = Registry.CurrentUser.OpenSubKey(@"nfecsharp", true);
                string retorno = string.Empty;

                try
                {
                    string ProxyPasswd = string.Empty;
                    try
                    {
                        ProxyPasswd = ConfigNFe.GetValue(@"ProxyPasswd").ToString().Trim();
                    }
                    catch
                    {
                        ProxyPasswd = string.Empty;
                    }
                    // The ambiente value is passed both as text and as the test flag, true only
                    // for "2".
                    retorno = CSServicosNFe.NfeConsulta(ConfigNFe.GetValue(@"ambiente").ToString(), ConfigNFe.GetValue(@"UF").ToString(), ProxyPasswd, chNFe, ConfigNFe.GetValue(@"ambiente").ToString() == "2");
                }
                catch (Exception exceptNFe)
                {
                    retorno += util.MostrarMensagem(@"Ocorreram erros na consulta da NFe: " + exceptNFe.Message + @"." + chNFe, @"Erro ao assinar o XML da inutilizacão.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    retorno = @"-1|FORMATO DA CHAVE INVÁLIDO";
                }
                finally
                {
                    ConfigNFe.Close();
                }

                return retorno;
            }
            else
            {
                return @"Voce nao possui licenca para usar esta funcao!";
            }
        }
    }
}
