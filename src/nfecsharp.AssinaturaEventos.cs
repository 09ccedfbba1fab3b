/*
 * Builds, signs and submits NF-e event requests: a correction letter in GeraCCe and a recipient
 * manifestation in GeraManifestacao. Each public method first checks ValidaLicenca and otherwise
 * returns a fixed error text. Both generators build an envEvento document as plain text and write
 * it under PATH_RAIZ\XML_Temp. They then call AssinarArquivoXML, which picks a signing mode from a
 * registry value and delegates to util.AssinarXML. On the success phrase, the signed copy is read
 * from XML_Temp\Assinadas, rewrapped in envEvento/idLote and handed to util's reception method;
 * GeraCCe also turns a protocolled response into a procEventoNFe file.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;

namespace nfec
{
    public partial class nfecsharp
    {
        /// <summary>
        /// Signs the file at pathArquivo through util.AssinarXML, passing tagURI and a mode string
        /// taken from the CRM value under HKCU\Software\Melvodor\DLL. It returns AssinarXML's text,
        /// or on an exception the value returned by util.MostrarMensagem, since retornoString is
        /// still empty at that point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AssinarArquivoXML(string pathArquivo, string tagURI)
        {
            if (ValidaLicenca())
            {
                util o = new util();
                // The second argument true opens the subkey writable; the finally block below
                // closes the handle.
                Microsoft.Win32.RegistryKey regCADECRYPT = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Melvodor\DLL", true);
                string retornoString = string.Empty;

                string SignedXmlNFe = "NFe";
                // A value of exactly "NFe" is used as is; any other value loses its "NFE,0:"
                // prefix and is uppercased, so "NFE,0:nfce" becomes "NFCE".
                if (regCADECRYPT.GetValue("CRM").ToString() != "NFe")
                    SignedXmlNFe = regCADECRYPT.GetValue("CRM").ToString().Replace("NFE,0:", "").ToUpper();
                else
                    SignedXmlNFe = regCADECRYPT.GetValue("CRM").ToString();

                try
                {
                    // Both generators test this returned text for "Assinatura realizada com
                    // sucesso" to decide whether to continue, so that phrase ties this call to its
                    // callers.
                    retornoString = o.AssinarXML(pathArquivo, SignedXmlNFe, tagURI);
                }
                catch (Exception ex)
                {
                    retornoString += util.MostrarMensagem("Não foi possivel assinar xml. " + ex.Message + Environment.NewLine + pathArquivo, "nfecsharp", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
                finally
                {
                    // Runs whether signing returned or threw, so the registry handle is released
                    // on both paths.
                    regCADECRYPT.Close();
                }
                return retornoString;
            }
            else
                return "Erro na Verificação da Licença";
        }

        /// <summary>
        /// Builds a correction-letter event for the key chnfe, signs it, wraps it and passes it to
        /// util.CCeRecepcao. A response carrying nProt is saved as procEventoNFe under
        /// XML_Temp\Autorizados. It returns a status line, an accumulated error text, or an empty
        /// string when the response is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GeraCCe(string chnfe, string seq, string tpEvento, string dhEvento, string xCorrecao)
        {
            if (ValidaLicenca())
            {
                StringBuilder xmlEnvio = new StringBuilder();
                // The cleaned key is reused in the Id attribute, chNFe and every file name below,
                // so all of them stay consistent.
                chnfe = util.LimpaTexto(chnfe.Trim());

                xmlEnvio.Append(@"<?xml version='1.0' encoding='utf-8' ?>");
                // The Id is "ID" + tpEvento + key + seq padded to two digits: tpEvento "110110"
                // with seq "1" gives "ID110110<key>01", and seq "100" gives three digits.
                // Convert.ToInt32 throws FormatException when seq is not numeric.
                xmlEnvio.Append("<envEvento xmlns='http://www.portalfiscal.inf.br/nfe' versao='1.00'>" + "<idLote>1</idLote>" + "<evento xmlns='http://www.portalfiscal.inf.br/nfe' versao='1.00'>" + "<infEvento Id='ID" + tpEvento + chnfe + String.Format("{0:00}", Convert.ToInt32(seq)) + "'>");

                // The UF code comes from mapping the configured SIGLA_UF through util.CodUFIBGE.
                xmlEnvio.Append("<cOrgao>" + util.CodUFIBGE(util.ParametroConfig("SIGLA_UF", "")) + "</cOrgao>");

                // Falls back to "2" when TIPO_AMBIENTE is not configured.
                xmlEnvio.Append("<tpAmb>" + util.ParametroConfig("TIPO_AMBIENTE", "2") + "</tpAmb>");

                xmlEnvio.Append("<CNPJ>" + util.LimpaTexto(util.ParametroConfig("CNPJ_EMPRESA", string.Empty)) + "</CNPJ>");

                xmlEnvio.Append("<chNFe>" + chnfe + "</chNFe>");

                xmlEnvio.Append("<dhEvento>" + dhEvento + "</dhEvento>");

                xmlEnvio.Append("<tpEvento>" + tpEvento + "</tpEvento>");

                // Uses the trimmed seq without padding, so seq "1" appears here as "1" while the
                // Id carries "01".
                xmlEnvio.Append("<nSeqEvento>" + seq.Trim() + "</nSeqEvento>");

                xmlEnvio.Append("<verEvento>1.00</verEvento>");

                xmlEnvio.Append("<detEvento versao='1.00'>");

                xmlEnvio.Append("<descEvento>Carta de Correcao</descEvento>");

                // SecurityElement.Escape turns &, <, >, quotes and apostrophes into entities, so
                // free text cannot break the element.
                xmlEnvio.Append("<xCorrecao>" + System.Security.SecurityElement.Escape(xCorrecao.Trim()) + "</xCorrecao>");

                xmlEnvio.Append("<xCondUso>A Carta de Correcao e disciplinada pelo paragrafo 1o-A do art. 7o do Convenio S/N, de 15 de dezembro de 1970 e pode ser utilizada para regularizacao de erro ocorrido na emissao de documento fiscal, desde que o erro nao esteja relacionado com: I - as variaveis que determinam o valor do imposto tais como: base de calculo, aliquota, diferenca de preco, quantidade, valor da operacao ou da prestacao; II - a correcao de dados cadastrais que implique mudanca do remetente ou do destinatario; III - a data de emissao ou de saida.</xCondUso>");

                xmlEnvio.Append("</detEvento>" + "</infEvento>");

                xmlEnvio.Append("</evento>");

                xmlEnvio.Append("</envEvento>");

                // Defaults to the application's startup folder. StreamWriter does not create
                // folders, so XML_Temp must already exist or DirectoryNotFoundException is thrown.
                string pathDir = util.ParametroConfig("PATH_RAIZ", System.Windows.Forms.Application.StartupPath);
                string nomeArq = pathDir + "\\XML_Temp\\Env-CCe-" + chnfe + ".xml";

                // Overwrites any earlier unsigned request for the same key.
                System.IO.StreamWriter SW_2 = new System.IO.StreamWriter(nomeArq);
                try
                {
                    SW_2.Write(xmlEnvio.ToString());
                }
                finally
                {
                    SW_2.Close();
                }

                // The tagURI "infEvento" names the element that the signature covers.
                string returnCce = AssinarArquivoXML(nomeArq, "infEvento");

                // This only checks that the success phrase appears in AssinarArquivoXML's result.
                // The signed copy is looked up separately below, where AssinarXML writes it.
                if (returnCce.IndexOf("Assinatura realizada com sucesso") > 0)
                {
                    // The signed copy is expected under XML_Temp\Assinadas with the same file name
                    // as the unsigned request.
                    string arqOrigem = pathDir + "\\XML_Temp\\Assinadas\\Env-CCe-" + chnfe + ".xml";
                    if (System.IO.File.Exists(arqOrigem))
                    {
                        StringBuilder envioDestino = new StringBuilder();
                        // The envelope file is the one actually handed to CCeRecepcao.
                        string arqDestino = pathDir + "\\XML_Temp\\ENVELOP-" + chnfe + ".xml";
                        System.IO.StreamReader Leitura = new System.IO.StreamReader(arqOrigem);
                        System.IO.StreamWriter Escrita = new System.IO.StreamWriter(arqDestino);
                        bool retorno = true;
                        try
                        {
                            // Writes a fresh XML header, envEvento and idLote 1, then the whole
                            // signed file. envioDestino keeps that text so it can be reused inside
                            // procEventoNFe later.
                            Escrita.WriteLine("<?xml version='1.0' encoding='utf-8' ?>");
                            Escrita.WriteLine("<envEvento xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\">");
                            Escrita.WriteLine("<idLote>1</idLote>");
                            while (!Leitura.EndOfStream)
                                envioDestino.AppendLine(Leitura.ReadLine());
                            Escrita.WriteLine(envioDestino.ToString());
                            Escrita.WriteLine("</envEvento>");
                        }
                        catch (Exception e)
                        {
                            returnCce += util.MostrarMensagem("Não foi possivel efetuar a leitura do arquivo de envio (" + arqDestino + Environment.NewLine + e.Message, "NFE", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            // Clearing retorno skips the submission, so the method returns the
                            // signing text plus the message.
                            retorno = false;
                        }
                        finally
                        {
                            // Both streams close before CCeRecepcao runs, so the envelope file is
                            // flushed and complete when it is read.
                            Escrita.Close();
                            Leitura.Close();
                        }

                        if (retorno)
                        {
                            util u = new util();
                            // The last argument is true only when NFE_VERSAO is exactly "4.00";
                            // the "3.10" default yields false.
                            returnCce = u.CCeRecepcao(util.ParametroConfig("CRM", "NFe"), util.ParametroConfig("SIGLA_UF", ""), arqDestino, util.ParametroConfig("NFE_VERSAO", "3.10") == "4.00");
                            // An empty response skips the procEventoNFe step, and the method then
                            // returns that empty string.
                            if (returnCce != string.Empty)
                            {
                                StringBuilder XMLEnvioRetorno = new StringBuilder();
                                XMLEnvioRetorno.AppendLine("<?xml version='1.0' encoding='utf-8' ?>");
                                XMLEnvioRetorno.AppendLine("<procEventoNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\">");
                                // Trim drops the trailing line breaks that AppendLine left when
                                // the signed file was read.
                                XMLEnvioRetorno.AppendLine(envioDestino.ToString().Trim());
                                XMLEnvioRetorno.AppendLine("</procEventoNFe>");

                                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                                // LoadXml throws XmlException on a response that is not
                                // well-formed; nothing here catches it.
                                xml.LoadXml(returnCce);
                                System.Xml.XmlNodeList nodeLista = xml.DocumentElement.ChildNodes;
                                // The event result is taken as the seventh child (index 6) of the
                                // response root. Its InnerXml feeds every later lookup.
                                System.Xml.XmlNode no = nodeLista.Item(6);

                                XMLEnvioRetorno.AppendLine("<retEvento xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\">");

                                // When the node's XML holds no "infEvento" past position 0, an
                                // extra evento wrapper is opened; the same test below closes it,
                                // so the two conditions must change together.
                                if (no.InnerXml.IndexOf("infEvento") <= 0)
                                    XMLEnvioRetorno.AppendLine("<evento versao=\"1.00\" xmlns=\"http://www.portalfiscal.inf.br/nfe\">");

                                XMLEnvioRetorno.AppendLine(no.InnerXml);

                                if (no.InnerXml.IndexOf("infEvento") <= 0)
                                    XMLEnvioRetorno.AppendLine("</evento>");

                                XMLEnvioRetorno.AppendLine("</retEvento>");
                                XMLEnvioRetorno.AppendLine("</procEventoNFe>");

                                string myResult = string.Empty;
                                // A non-empty nProt is what decides whether the procEventoNFe is
                                // written to disk.
                                if (!string.IsNullOrEmpty(util.RetornaValorTag(no.InnerXml, "nProt")))
                                {
                                    // Characters 3 to 6 of the key name the subfolder: a key
                                    // beginning "3523011234" gives Autorizados\2301\. Substring
                                    // throws when the key is shorter than six characters.
                                    myResult = pathDir + "\\XML_Temp\\Autorizados\\" + chnfe.Substring(2, 4) + "\\";
                                    if (!System.IO.Directory.Exists(myResult))
                                        System.IO.Directory.CreateDirectory(myResult);
                                    // The file is named tpEvento-key.xml, for example
                                    // "110110-<key>.xml".
                                    myResult = myResult + tpEvento + "-" + chnfe + ".xml";
                                    Escrita = new System.IO.StreamWriter(myResult);
                                    Escrita.WriteLine(XMLEnvioRetorno.ToString());
                                    Escrita.Close();
                                    // cStat= is renamed before the lookup so that the RetornaValorTag
                                    // search for cStat does not match an attribute that has that
                                    // name.
                                    return "Evento Gravado na Pasta: " + util.RetornaValorTag(no.InnerXml.Replace("cStat=", "cStat1="), "cStat") + " - " + util.RetornaValorTag(no.InnerXml, "nProt");
                                }

                                // Without nProt, only the status is returned and no file is saved.
                                return "Evento nao foi gravado na pasta: " + util.RetornaValorTag(no.InnerXml.Replace("cStat=", "cStat1="), "cStat");
                            }
                        }
                    }
                    else
                        returnCce += util.MostrarMensagem("Nao foi encontrado o arquivo " + arqOrigem, "NFE", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

                }
                else
                    returnCce += util.MostrarMensagem(" Nao foi possivel gerar o envelope de envio devido ao erro: " + returnCce, "NFE", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

                // This is reached when signing failed, the signed file was missing, reading the
                // envelope failed or the response was empty, so returnCce holds whatever text
                // those paths accumulated.
                return returnCce;
            }
            else
                return "Erro na Verificação da Licença";

        }

        /// <summary>
        /// Follows the same build, sign, wrap and send path as GeraCCe, with these differences: the
        /// description is chosen from tpEvento, cOrgao is fixed, xJust is optional and files use
        /// the MD prefix. ManifestacaoRecepcao's response is returned unchanged, with no
        /// procEventoNFe built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GeraManifestacao(string chnfe, string seq, string tpEvento, string dhEvento, string xJust)
        {
            if (ValidaLicenca())
            {
                StringBuilder xmlEnvio = new StringBuilder();
                chnfe = util.LimpaTexto(chnfe.Trim());
                string strEvento = string.Empty;
                // Only these four codes get a description; any other tpEvento leaves descEvento
                // empty, and the event is still built and sent.
                switch (tpEvento)
                {
                    case "210200":
                        strEvento = "Confirmacao da Operacao";
                        break;
                    case "210210":
                        strEvento = "Ciencia da Operacao";
                        break;
                    case "210220":
                        strEvento = "Desconhecimento da Operacao";
                        break;
                    case "210240":
                        strEvento = "Operacao nao Realizada";
                        break;
                    default:
                        break;
                }

                xmlEnvio.Append(@"<?xml version='1.0' encoding='utf-8' ?>");
                xmlEnvio.Append("<envEvento xmlns='http://www.portalfiscal.inf.br/nfe' versao='1.00'>" + "<idLote>1</idLote>" + "<evento xmlns='http://www.portalfiscal.inf.br/nfe' versao='1.00'>" + "<infEvento Id='ID" + tpEvento + chnfe + String.Format("{0:00}", Convert.ToInt32(seq)) + "'>");
                // The value 91 is fixed here and does not depend on SIGLA_UF, unlike the
                // correction letter.
                xmlEnvio.Append("<cOrgao>91</cOrgao>");

                xmlEnvio.Append("<tpAmb>" + util.ParametroConfig("TIPO_AMBIENTE", "2") + "</tpAmb>");

                xmlEnvio.Append("<CNPJ>" + util.LimpaTexto(util.ParametroConfig("CNPJ_EMPRESA", string.Empty)) + "</CNPJ>");

                xmlEnvio.Append("<chNFe>" + chnfe + "</chNFe>");

                xmlEnvio.Append("<dhEvento>" + dhEvento + "</dhEvento>");

                xmlEnvio.Append("<tpEvento>" + tpEvento + "</tpEvento>");

                xmlEnvio.Append("<nSeqEvento>" + seq.Trim() + "</nSeqEvento>");

                xmlEnvio.Append("<verEvento>1.00</verEvento>");

                xmlEnvio.Append("<detEvento versao='1.00'>");

                xmlEnvio.Append("<descEvento>" + strEvento + "</descEvento>");

                // xJust is left out entirely when it is blank after trimming; otherwise it is
                // escaped like xCorrecao.
                if (xJust.Trim() != string.Empty)
                    xmlEnvio.Append("<xJust>" + System.Security.SecurityElement.Escape(xJust.Trim()) + "</xJust>");

                xmlEnvio.Append("</detEvento>" + "</infEvento>");

                xmlEnvio.Append("</evento>");

                xmlEnvio.Append("</envEvento>");

                string pathDir = util.ParametroConfig("PATH_RAIZ", System.Windows.Forms.Application.StartupPath);
                // The Env-MD and ENVELOP-MD prefixes keep these files apart from correction-letter
                // files for the same key.
                string nomeArq = pathDir + "\\XML_Temp\\Env-MD-" + chnfe + ".xml";

                System.IO.StreamWriter SW_2 = new System.IO.StreamWriter(nomeArq);
                try
                {
                    SW_2.Write(xmlEnvio.ToString());
                }
                finally
                {
                    SW_2.Close();
                }

                string returnMan = AssinarArquivoXML(nomeArq, "infEvento");
                if (returnMan.IndexOf("Assinatura realizada com sucesso") > 0)
                {
                    string arqOrigem = pathDir + "\\XML_Temp\\Assinadas\\Env-MD-" + chnfe + ".xml";
                    if (System.IO.File.Exists(arqOrigem))
                    {
                        StringBuilder envioDestino = new StringBuilder();
                        string arqDestino = pathDir + "\\XML_Temp\\ENVELOP-MD-" + chnfe + ".xml";
                        System.IO.StreamReader Leitura = new System.IO.StreamReader(arqOrigem);
                        System.IO.StreamWriter Escrita = new System.IO.StreamWriter(arqDestino);
                        bool retorno = true;
                        try
                        {
                            Escrita.WriteLine("<?xml version='1.0' encoding='utf-8' ?>");
                            Escrita.WriteLine("<envEvento xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\">");
                            Escrita.WriteLine("<idLote>1</idLote>");
                            while (!Leitura.EndOfStream)
                                envioDestino.AppendLine(Leitura.ReadLine());
                            Escrita.WriteLine(envioDestino.ToString());
                            Escrita.WriteLine("</envEvento>");
                        }
                        catch (Exception e)
                        {
                            returnMan += util.MostrarMensagem("Não foi possivel efetuar a leitura do arquivo de envio (" + arqDestino + Environment.NewLine + e.Message, "NFE", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            retorno = false;
                        }
                        finally
                        {
                            Escrita.Close();
                            Leitura.Close();
                        }
                        if (retorno)
                        {
                            util u = new util();
                            // The response replaces returnMan as is and nothing is saved to
                            // Autorizados. The version flag is derived as in GeraCCe.
                            returnMan = u.ManifestacaoRecepcao(util.ParametroConfig("CRM", "NFe"), util.ParametroConfig("SIGLA_UF", ""), arqDestino, util.ParametroConfig("NFE_VERSAO", "3.10") == "4.00");

                        }

                    }
                    else
                        returnMan += util.MostrarMensagem("Nao foi encontrado o arquivo " + arqOrigem, "NFE", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
                else
                    returnMan += util.MostrarMensagem(" Nao foi possivel gerar o envelope de envio devido ao erro: " + returnMan, "NFE", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

                // Holds ManifestacaoRecepcao's response on success, or the signing text plus any
                // appended message on a failed path.
                return returnMan;
            }
            else
                return "Erro na Verificação da Licença";

        }

    }
}
