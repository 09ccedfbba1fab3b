using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using System.ServiceModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace nfec
{
    public partial class nfecsharp
    {
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public String ValidarArquivoXML(String pathArquivo, String schema, bool exbForm)
        {
            String retorno = String.Empty;
            bool resultado = false;
            if (ValidaLicenca())
            {
                util uUtil = new util();

                //pega o caminho dos schemas na base local (propriedade "schemas")
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyGerenciador, true);

                try
                {
                    // ValidarXML writes its errors to XML_ERRO.TXT in HKCU\Software\NFe's PastaExeNFe,
                    // or in the folder of the running program when that value is empty.
                    string pastaErro = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\NFe", "PastaExeNFe", "") as string;
                    string arqErroXML = (string.IsNullOrEmpty(pastaErro) ? System.Windows.Forms.Application.StartupPath : pastaErro) + @"\XML_ERRO.TXT";

                    //se existe tem que deletar para receber novos dados
                    if (System.IO.File.Exists(arqErroXML))
                        System.IO.File.Delete(arqErroXML);

                    //chama função que faz a validação do XML
                    resultado = uUtil.ValidarXML(pathArquivo, (rk.GetValue("schemas").ToString() == string.Empty ? System.Windows.Forms.Application.StartupPath : rk.GetValue("schemas").ToString()) + @"\" + schema);
                    // "0" means the file is valid. When validation fails but XML_ERRO.TXT is
                    // missing, retorno stays empty.
                    if (resultado)
                        retorno = "0";
                    else
                    {
                        //se encontrou o arquivo XML_ERRO.TXT que contém o resultado da validação com erro, le o mesmo e verifica qual o problema e retorna
                        if (System.IO.File.Exists(arqErroXML))
                        {
                            string arq = rk.GetValue("schemas").ToString();
                            string arqret = string.Empty;
                            // The first and third tests compare against the same backslash, so the
                            // third branch is never reached; a leading backslash yields "xsd", a
                            // leading slash yields "/xsd", and any other start, an empty value
                            // included, leaves arqret empty after showing the warning.
                            if (arq.StartsWith(@"\"))
                                arqret = @"xsd";
                            else if (arq.StartsWith(@"/"))
                                arqret = @"/xsd";
                            else if (arq.StartsWith(@"\"))
                                arqret = @"\xsd";
                            else
                                retorno += util.MostrarMensagem("Configuração schemas na base local está incorreta.", "Validação do XML", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            //monta o caminho do schema de erro no XML: o mesmo arquivo usado na validação
                            string arqSchema = (arq == string.Empty ? System.Windows.Forms.Application.StartupPath : arq) + @"\" + schema;

                            //se o arquivo não existir, apresenta mensagem dizendo que não foi encontrado
                            if (!System.IO.File.Exists(arqSchema))
                                retorno += util.MostrarMensagem("Arquivo não encontrado: " + arqSchema, "Validação do XML", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            //LER O ARQUIVO
                            StreamReader srSchema = new StreamReader(arqSchema);

                            //percorrendo as linhas do arquivo
                            string linSchema = string.Empty;
                            StringBuilder sbSchema = new StringBuilder();
                            // The schema lines are joined with no separator, so later searches run
                            // over one single line.
                            while ((linSchema = srSchema.ReadLine()) != null)
                            {
                                sbSchema.Append(linSchema); //adiciono no StringBuilder
                            }

                            //fecha o arquivo
                            srSchema.Close();

                            //ler erros que estão dentro do arquivo que encontrou o erro.
                            StreamReader sr = new StreamReader(arqErroXML);
                            StringBuilder sb = new StringBuilder();
                            string s = string.Empty;
                            string tag = string.Empty;
                            int cont = 0;
                            while (sr.Peek() >= 0)
                            {
                                s = sr.ReadLine();

                                // A match at index 0 is treated as no match, because the test is
                                // "> 0"; such a line is appended unchanged by the else branch.
                                if (s.IndexOf("cvc-type.3.1.3:") > 0)
                                {
                                    try
                                    {
                                        //separa o nome da tag
                                        cont++;
                                        string textoSchema = sbSchema.ToString();
                                        string valorTag = string.Empty;
                                        // The tag name starts right after the "cvc-type.3.1.3:"
                                        // marker.
                                        int posini = s.IndexOf("cvc-type.3.1.3:") + "cvc-type.3.1.3:".Length;
                                        // ValidarXML writes the messages without accents, so the
                                        // end is the last "nao". If it is missing or comes before
                                        // posini, the length is negative and Substring throws; the
                                        // catch below then writes the generic "Tipo: 3.1.3" line.
                                        int posFin = s.LastIndexOf("nao");

                                        // Both positions are taken on the same line s, so the tag
                                        // is whatever text sits between the marker and the last
                                        // "nao".
                                        tag = s.Substring(posini, posFin - posini);

                                        // As in the marker test above, the "> 0" test means an element declared
                                        // at the very start of the schema text is not found, and
                                        // valorTag stays empty.
                                        if (sbSchema.ToString().IndexOf(@"<xs:element name=""" + tag + @"""") > 0)
                                        {
                                            // The text before the element declaration is cut off,
                                            // so the annotation and documentation searches below
                                            // find the first matches after that element.
                                            textoSchema = textoSchema.Remove(0, sbSchema.ToString().IndexOf(@"<xs:element name=""" + tag + @""""));
                                            // The +18 is added to the position of
                                            // "<xs:annotation>" (15 characters), so the field text
                                            // starts 3 characters after the end of that tag.
                                            posini = textoSchema.IndexOf(@"<xs:annotation>") + 18;
                                            posFin = textoSchema.IndexOf(@"<xs:documentation xml:lang=""pt"">");
                                            valorTag = textoSchema.Substring(posini, posFin - posini);
                                        }

                                        // cont counts the cvc-type.3.1.3 lines seen so far, not
                                        // input files; the first such error is reported as
                                        // "Arquivo: 1".
                                        sb.Append("Arquivo: " + cont.ToString() + "    Tag: " + tag + " - Campo: " + valorTag + "\r\n");
                                    }
                                    catch
                                    {
                                        sb.Append("Arquivo: Tipo: 3.1.3\r\n");
                                    }

                                }
                                else //outros erro vou apresentar como esta sem mexer
                                {
                                    sb.Append(s + "\r\n");
                                }
                            }

                            //fecha arquivo
                            sr.Close();

                            retorno = sb.ToString();

                            if (exbForm)
                            {
                                frmMsg msg = new frmMsg();
                                msg.Text = "IOBOXNF - Resultado da Validação do XML da NFe/CTe";

                                msg.txtMsg.Text = sb.ToString();
                                msg.txtMsg.SelectionLength = 0;
                                msg.ShowDialog();
                                msg.Dispose();

                                // The error file is deleted only when the form was shown;
                                // otherwise it stays until the next call deletes it at the start.
                                System.IO.File.Delete(arqErroXML);
                            }
                        }
                    }
                }
                catch (Exception Ex)
                {
                    retorno += util.MostrarMensagem(
                        "Erro no processo: " + Ex.Message + "\r\n" +
                        pathArquivo + " " +
                        schema,
                        "DORRERIX - NFe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    // OpenSubKey returns null when the key is absent; there is nothing to close then.
                    if (rk != null)
                        rk.Close();
                }
            }
            //se a resposta não for vazio apresenta erro caso contrário arquivo válido.
            return retorno;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public string GeraDPEC(string pathLoteXML)
        {
            if (ValidaLicenca())
            {
                //variaveis de erro
                string retorno = "";

                //ler arquivo XML
                string FileName = pathLoteXML;
                // Create and load the XML document.
                XmlDocument doc = new XmlDocument();
                doc.Load(FileName);

                XmlNodeList _node = doc.GetElementsByTagName("emit");
                // This uses the UF of the first emit element; the file name depends on it, and no
                // later invoice changes it.
                string _uf = _node[0]["UF"].InnerText;   //UF do emitente

                //--- PASSO 3 - montar o arquivo e salvar ---

                // create an instance of the StreamWriter class to write on a file
                // include the namespace System.IO to use the StreamWriter class
                string nomeArquivoGerado = util.ParametroConfig("schemas", "PathLotes") + @"\DPEC\CONSULTADPEC" + _uf + ".xml";
                // The writer is created before the try, so a missing DPEC folder throws to the
                // caller instead of showing the message.
                StreamWriter fileTXT = new StreamWriter(nomeArquivoGerado);

                try
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    sb.Append("<cons>");
                    // The Id and the header fields come from the configuration, not from the batch
                    // file being read.
                    sb.Append("<infDPEC Id=\"DPEC" + util.ParametroConfig("CNPJ", "") + "\">");
                    sb.Append("<CtaSolicitCanc>");
                    sb.Append("<cUF>" + util.CodUFIBGE(util.ParametroConfig("UF", "")) + "</cUF>");
                    sb.Append("<tpAmb>" + util.ParametroConfig("TpAmb", "0") + "</tpAmb>");
                    sb.Append("<IE>" + util.ParametroConfig("IE", "0") + "</IE>");
                    sb.Append("<CNPJ>" + util.ParametroConfig("CNPJ", "") + "</CNPJ>");
                    sb.Append("<dhEmi>" + util.ParametroConfig("dhEmi", "") + "</dhEmi>");
                    sb.Append("</CtaSolicitCanc>");

                    _node = doc.GetElementsByTagName("NFe");
                    for (int i = 0; i < _node.Count; i++)
                    {
                        sb.Append("<infNF>");
                        // The attribute is taken to be "NFe" followed by the 44-digit key;
                        // Substring(3, 44) throws when Id is shorter than 47 characters.
                        sb.Append("<chNFe>" + _node[i]["infNFe"].GetAttribute("Id").Substring(3, 44) + "</chNFe>");
                        // The recipient is written as CNPJ when one is present, otherwise as CPF.
                        if (_node[i]["infNFe"]["dest"].GetElementsByTagName("CNPJ").Count != 0)
                            sb.Append("<CNPJ>" + _node[i]["infNFe"]["dest"]["CNPJ"].InnerText + "</CNPJ>");
                        else
                            sb.Append("<CPF>" + _node[i]["infNFe"]["dest"]["CPF"].InnerText + "</CPF>");
                        sb.Append("<UF>" + _node[i]["infNFe"]["dest"]["enderDest"]["UF"].InnerText + "</UF>");
                        sb.Append("<vNF>" + _node[i]["infNFe"]["total"]["ICMSTot"]["vNF"].InnerText + "</vNF>");
                        sb.Append("<vICMS>" + _node[i]["infNFe"]["total"]["ICMSTot"]["vICMS"].InnerText + "</vICMS>");
                        sb.Append("<vICMSST>" + _node[i]["infNFe"]["total"]["ICMSTot"]["vST"].InnerText + "</vICMSST>");
                        sb.Append("</infNF>");
                    }

                    sb.Append("</infDPEC>");
                    sb.Append("</cons>");

                    // On success the stream is closed here; on an exception the catch closes it.
                    fileTXT.WriteLine(sb);
                    // close the stream
                    fileTXT.Close();

                    retorno = "Arquivo DPEC gerado com sucesso.";

                }
                catch (Exception Ex)
                {
                    retorno += util.MostrarMensagem(
                        "Erro no processo: " + Ex.Message + "\r\n" +
                        pathLoteXML + " ",
                        "DORRERIX - NFe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    fileTXT.Close();
                    // Any message from MostrarMensagem is thrown away, so an empty string always
                    // means failure.
                    retorno = ""; //caso der erro retorna nada
                }

                return retorno;
            }
            else //caso a validação seja negativa
            {
                return "Licença inválida.";
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public String GerarLote(String pathNFe, Int32 idLote)
        {
            if (ValidaLicenca())
            {
                //pega o caminho dos schemas na base local (propriedade "schemas")
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyGerenciador, true);
                // idLote is padded to seven digits, e.g. 42 gives Lote0000042.txt. The returned
                // path is built here.
                string arquivo = (rk.GetValue("schemas").ToString() == string.Empty ? System.Windows.Forms.Application.StartupPath : rk.GetValue("schemas").ToString()) + @"\Lotes\Lote" + string.Format("{0:0000000}", idLote) + ".txt";

                //se existe tem que deletar para receber novos dados
                if (System.IO.File.Exists(arquivo))
                    System.IO.File.Delete(arquivo);

                // create an instance of the StreamWriter class to write on a file
                // include the namespace System.IO to use the StreamWriter class
                StreamWriter fileTXT = new StreamWriter(arquivo);

                try
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    // The GetValue results are concatenated directly, so a missing IE or xJust
                    // value becomes empty text.
                    sb.Append("<nfeInutilizacao xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"2.00\"><infInut Id=\"ID" + rk.GetValue("IE") + "\">");
                    sb.Append("<nNFIni>" + string.Format("{0:0000000}", idLote) + "</nNFIni>");
                    sb.Append("<xJust>" + rk.GetValue("xJust") + "</xJust>");

                    //abrir arquivo XML e colocar no lote

                    string[] parImp = pathNFe.Split(';');
                    // Empty entries, such as the one after a trailing ';', are skipped. A missing
                    // file appends the message result to the returned path.
                    for (int p = 0; p < parImp.Length; p++)
                        if (parImp[p] != string.Empty)
                            if (!System.IO.File.Exists(parImp[p])) //valida se arquivo não existe
                                arquivo += util.MostrarMensagem("Arquivo não encontrado: " + parImp[p], "DORRERIX - NFe", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            else
                            {
                                //ler as notas no disco
                                using (StreamReader fileXML = new StreamReader(parImp[p]))
                                {
                                    // Every line must have at least 38 characters, or Remove
                                    // throws and the outer catch ends the whole batch; the using
                                    // closes the file then.
                                    while (!fileXML.EndOfStream)
                                        //retirar os 38 primeiros caracteres de cada linha do arquivo XML
                                        sb.Append(fileXML.ReadLine().Remove(0, 38));

                                    //fecha o arquivo aberto
                                    fileXML.Close();
                                }

                                //após a concatenação renomeia o arquivo para não pegar no processamento de lote novamente
                                //primeiro apaga todos os arquivos que serão renomeados
                                //(sem "-nfe.xml" no nome, o destino é o próprio arquivo, que fica)
                                if (parImp[p].IndexOf("-nfe.xml") >= 0 && System.IO.File.Exists(parImp[p].Replace("-nfe.xml", string.Format("{0:0000000}", idLote) + ".txt")))
                                    System.IO.File.Delete(parImp[p].Replace("-nfe.xml", string.Format("{0:0000000}", idLote) + ".txt"));

                                //renomeia os arquivos processados
                                System.IO.File.Move(parImp[p], parImp[p].Replace("-nfe.xml", string.Format("{0:0000000}", idLote) + ".txt"));
                            }

                    // The closing tags are written only when every file was read; after an
                    // exception the file keeps the partial content.
                    sb.Append("</infInut></nfeInutilizacao>");
                    fileTXT.WriteLine(sb);
                }
                catch (Exception Ex)
                {
                    arquivo += util.MostrarMensagem(
                        "Erro no processo: " + Ex.Message
                        , "DORRERIX - NFe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    // close the stream
                    fileTXT.Close();
                    rk.Close();
                }
                // The path is returned even after errors, with any message text appended to it.
                return arquivo; //retornar o caminho do arquivo gerado
            }
            else
            {
                return "Contate o administrador do Sistema.";
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public String NfeStatusServico()
        {
            if (ValidaLicenca())
            {
                //pega o retorno da consulta
                string retorno = string.Empty;
                //primeiro verifica a conexão com a internet
                if (VerificaConexaoInternet() == false)
                {
                    retorno = "Favor verificar a conexão com a Internet.";
                }
                else
                {
                    util u = new util();
                    Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyGerenciador, true);

                    try
                    {
                        string URL;
                        string envio;
                        string Versao;
                        bool Contig;
                        string UF;
                        //dados para envio da consulta
                        try
                        {
                            URL = rk.GetValue("URLNfeStatusServico").ToString();
                        }
                        catch { URL = string.Empty; }
                        try { envio = rk.GetValue("PathEnvio").ToString(); }
                        catch { envio = string.Empty; }
                        try { Versao = rk.GetValue("Version").ToString(); }
                        catch { Versao = string.Empty; }
                        try
                        {
                            // Only the exact text "1" turns on contingency.
                            if (rk.GetValue("Contig").ToString() == "1")
                                Contig = true;
                            else
                                Contig = false;
                        }
                        catch { Contig = false; }
                        try { UF = rk.GetValue("UF").ToString(); }
                        catch { UF = string.Empty; }
                        // The UF read from the registry is converted to its IBGE code before it is
                        // sent.
                        retorno = u.NfeStatusServico(util.CodUFIBGE(UF).ToString(), Versao, envio, URL, Contig);
                    }
                    catch (Exception Ex)
                    {
                        retorno += util.MostrarMensagem("Falha na execução!\r\n" + Ex.Message, "DORRERIX - NFe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    finally
                    {
                        if (rk != null)
                            rk.Close();
                    }
                }

                //retornando o resultado da consuta 
                return retorno;
            }
            else
            {
                return "Licença inválida.\r\nContate o administrador do Sistema.";
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public String NfeConsultaCadastro(String UF, String CNPJ)
        {
            if (ValidaLicenca())
            {
                util u = new util();
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyGerenciador, true);
                string retorno = string.Empty;
                try
                {
                    // Here, unlike NfeStatusServico, a missing PathEnvio or Contig value throws,
                    // and the catch returns the message. UF must not be null, because ToUpper is
                    // called on it.
                    retorno = u.NfeCadastro(
                        UF.ToUpper(), CNPJ, rk.GetValue("PathEnvio").ToString(), rk.GetValue("Contig").ToString() == "1");
                }
                catch (Exception Ex)
                {
                    retorno += util.MostrarMensagem("Falha na execução!\r\n" + Ex.Message, "DORRERIX - NFe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    if (rk != null)
                        rk.Close();
                }
                return retorno;
            }
            else
            {
                return "Licença inválida para consulta de cadastro.";
            }
        }
    }
}
