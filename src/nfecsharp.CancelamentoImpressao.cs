/*
 * Builds a cancellation event for an electronic invoice key, has `util` sign it, wraps the signed
 * copy in an `envEvento` batch, passes that to `CCeRecepcao` and, on status 135, stores a
 * `procEventoNFe` file under `Cancelados`. Also builds 44-digit access keys with a mod-11 check
 * digit, forwards print requests to the DANFE, DPEC and CCe printers, and assembles a `nfeProc`
 * file from a sent invoice plus its stored reply. Cancellation, distribution and FCI loading first
 * pass `ValidaLicenca`. All of them work under the `PathSalvarArquivos` folder, in subfolders
 * named by characters 2–5 of the key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace nfec
{
    public partial class nfecsharp
    {
        /// <summary>
        /// Metodo responstavel por gerar o XML de cancelamento de NFe e Enviar Para SEFAZ.
        /// </summary>
        /// <param name="idLote">ID do Lote(Apenas Numeros)</param>
        /// <param name="chnfe">Chave de Acesso da Nota Fiscal Eletronica</param>
        /// <param name="seqEvento">Sequência do Evento</param>
        /// <param name="nProt">Protocolo de Autorização da NFe</param>
        /// <param name="xJust">Justificativa do Cancelamento da NFe</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string NfeCancelamentoEvento(string idLote, string chnfe, string seqEvento, string nProt, string xJust)
        {
            // On a failed licence check, cancellation returns code 101; every other failure below
            // returns code 100 inside the same `<Result>` string shape.
            if (ValidaLicenca())
            {
                // Debug mode is on only when the `ModoDebug` setting equals "1" exactly; it shows
                // the raw parameters in a blocking message box.
                bool modoDebug = util.ParametroConfig("ModoDebug", "0") == "1";

                StringBuilder sXML = new StringBuilder();
                // The cleaned key is reused for the event Id, the `chNFe` tag, every file name and
                // the `Cancelados` subfolder, so it must be cleaned before any of them.
                chnfe = util.LimpaTexto(chnfe.Trim());
                if (modoDebug)
                    MessageBox.Show("Parâmetros enviados:\nidLote: " + idLote + Environment.NewLine + "chavenfe: " + chnfe + Environment.NewLine + "SequenciaEvento: " + seqEvento + Environment.NewLine + "nProtocolo: " + nProt + Environment.NewLine + "xJustificativa: " + xJust);
                sXML.Append("<evento xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\">");
                // The Id is "ID110111" + key + sequence padded to two digits; for example,
                // `seqEvento` "1" gives "...01". A non-numeric `seqEvento` makes `Convert.ToInt32`
                // throw here, before any file is written.
                sXML.Append("<infEvento Id=\"ID110111" + chnfe + string.Format("{0:00}", Convert.ToInt32(seqEvento)) + "\">");
                sXML.Append("<cOrgao>" + util.CodUFIBGE(util.ParametroConfig("cUF", "")) + "</cOrgao>");
                sXML.Append("<tpAmb>" + util.ParametroConfig("tpAmb", "") + "</tpAmb>");
                sXML.Append("<CNPJ>" + util.ParametroConfig("CNPJ", "") + "</CNPJ>");
                sXML.Append("<chNFe>" + chnfe + "</chNFe>");
                TimeZone z = TimeZone.CurrentTimeZone;
                DateTime x = z.ToLocalTime(System.DateTime.Now);
                // x is the current local time, and "K" renders its UTC offset (e.g. "-03:00"); a
                // `TimeZoneDefault` setting replaces that offset.
                string TimeDefault = util.ParametroConfig("TimeZoneDefault", x.ToString("K"));
                // The offset is concatenated into the custom format pattern rather than formatted
                // as a value, so its characters pass through `DateTime` formatting.
                sXML.Append("<dhEvento>" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss" + TimeDefault) + "</dhEvento>");
                sXML.Append("<tpEvento>110111</tpEvento>");
                // `nSeqEvento` gets the caller's raw text, while the Id above uses the two-digit
                // padded form.
                sXML.Append("<nSeqEvento>" + seqEvento + "</nSeqEvento>");
                sXML.Append("<verEvento>1.00</verEvento>");
                sXML.Append("<detEvento versao=\"1.00\">");
                sXML.Append("<descEvento>Cancelamento</descEvento>");
                sXML.Append("<nProt>" + nProt + "</nProt>");
                sXML.Append("<xJust>" + util.LimpaTexto(xJust) + "</xJust>");
                sXML.Append("</detEvento>");
                sXML.Append("</infEvento>");
                sXML.Append("</evento>");
                // Every file of this flow sits under this base folder, which falls back to the
                // application startup folder.
                var appPath = util.ParametroConfig("PathSalvarArquivos", Application.StartupPath);
                var envCancelamentoFilePath = appPath + "\\canEnv" + chnfe + ".xml";
                // The unsigned event is written first because `AssinarXML` takes a file path, not
                // the XML text.
                StreamWriter writer = new StreamWriter(envCancelamentoFilePath);
                try
                {
                    writer.Write(sXML.ToString());
                }
                finally
                {
                    writer.Close();
                }

                util u = new util();
                // The `"infEvento"` argument names the element to be signed; the call's return
                // text is the only success signal checked below.
                string xmlResultado = u.AssinarXML(envCancelamentoFilePath, util.ParametroConfig("PathPFX", ""), "infEvento");
                // Signing counts as successful only if AssinarXML reports it.
                if (xmlResultado.IndexOf("Assinatura realizada com sucesso") > 0)
                {
                    // The wrapper is built from the signed copy, Assinadas\canEnv<key>.xml. If that
                    // file is missing, the cancellation stops with code 100.
                    var envCancelFilePath = appPath + "\\Assinadas\\canEnv" + chnfe + ".xml";
                    if (File.Exists(envCancelFilePath))
                    {
                        // This is the path of the unsigned event, which AssinarXML moved to
                        // Enviadas, so the batch envelope takes its name.
                        var canc_env = appPath + "\\canEnv" + chnfe + ".xml";
                        StringBuilder sbuilder = new StringBuilder();
                        StreamReader srArq = new StreamReader(envCancelFilePath);
                        // `canc_env` is the same path written at 55, so the unsigned event file
                        // there is overwritten by the batch envelope.
                        writer = new StreamWriter(canc_env);
                        bool erro = false;
                        try
                        {
                            writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                            writer.WriteLine("<envEvento xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\">");
                            writer.WriteLine("<idLote>" + idLote + "</idLote>");
                            // `sbuilder` keeps the signed event text after the batch is written;
                            // the success branch reuses it inside `procEventoNFe`.
                            while (!srArq.EndOfStream)
                                sbuilder.AppendLine(srArq.ReadLine());
                            writer.WriteLine(sbuilder.ToString());
                            writer.WriteLine("</envEvento>");
                        }
                        catch (Exception ex)
                        {
                            // A failure while writing appends the message to `xmlResultado`, but
                            // the method then returns only the fixed "Erro ao gerar o arquivo."
                            // result.
                            xmlResultado += util.MostrarMensagem("Erro ao manipular o arquivo:\n" + canc_env + ".\nErro: " + ex.Message, "Cancelamento NFe", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            erro = true;
                        }
                        finally
                        {
                            // Both streams are closed in `finally`, so the envelope file is
                            // released before `CCeRecepcao` reads it.
                            writer.Close();
                            srArq.Close();
                        }

                        if (!erro)
                        {
                            // `xmlResultado` is replaced here; from now on it holds the reply from
                            // `CCeRecepcao` rather than the signing message.
                            xmlResultado = u.CCeRecepcao(util.ParametroConfig("PathPFX", ""), util.ParametroConfig("senhaPFX", ""), canc_env, modoDebug);
                            // The reply is lowercased only for this test, so any casing of the tag
                            // counts as status 135.
                            if (xmlResultado.ToLower().IndexOf("<cstat>135</cstat>") > 0)
                            {
                                var signedSB = new StringBuilder();
                                signedSB.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                                signedSB.AppendLine("<procEventoNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\">");
                                // Trim removes the trailing newline that `AppendLine` left on the
                                // last signed line.
                                signedSB.AppendLine(sbuilder.ToString().Trim());
                                signedSB.AppendLine("<retEvento xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\">");
                                var retCancelDoc = new XmlDocument();
                                // The response is the reply of CCeRecepcao. Item(6) is the seventh
                                // child node of its root.
                                // If there are fewer children, Item returns null and InnerXml
                                // throws.
                                retCancelDoc.LoadXml(xmlResultado);
                                var retCancelNodes = retCancelDoc.DocumentElement.ChildNodes;
                                var retCancelNode = retCancelNodes.Item(6);
                                signedSB.AppendLine(retCancelNode.InnerXml);
                                signedSB.AppendLine("</retEvento>");
                                signedSB.AppendLine("</procEventoNFe>");

                                //Salvar os arquivos na pasta de Cancelados
                                string dir_can = appPath + "\\Cancelados\\" + chnfe.Substring(2, 4) + "\\";
                                if (!Directory.Exists(dir_can))
                                    Directory.CreateDirectory(dir_can);

                                dir_can = dir_can + "can" + chnfe + ".xml";
                                // An existing `can<key>.xml` is overwritten.
                                writer = new StreamWriter(dir_can);
                                writer.WriteLine(signedSB.ToString());
                                writer.Close();

                                var protCancel = string.Empty;
                                // Only the span from the first `<infEvento Id=` to the first
                                // `</infEvento>` is searched, so `cStat` and `xMotivo` come from
                                // the first event in the reply.
                                if (xmlResultado.IndexOf("<infEvento Id=") >= 0)
                                {
                                    int p1 = xmlResultado.IndexOf("<infEvento Id=");
                                    int p2 = xmlResultado.IndexOf("</infEvento>") + "</infEvento>".Length;
                                    String ret = xmlResultado.Substring(p1, p2 - p1);
                                    if (!String.IsNullOrEmpty(ret))
                                        protCancel = "<Inf>Evento: " + util.RetornaValorTag(ret, "cStat") + " - " + util.RetornaValorTag(ret, "xMotivo") + "</Inf>";
                                }

                                // Code takes the first `cStat` found anywhere in the reply, while
                                // Description takes `xMotivo` from the seventh child node used
                                // above.
                                return "<Result><Code>" + util.RetornaValorTag(xmlResultado, "cStat") + "</Code><Description>" + util.RetornaValorTag(retCancelNode.InnerXml, "xMotivo") + "</Description>" + protCancel + "</Result>";
                            }
                            else
                            {
                                // The replacements put `<Code>` after `<Result>` and
                                // `<Description>` after `</Code>` in a copy, and tag values are
                                // then read from that copy; `xmlResultado` itself is left
                                // unchanged.
                                var erroWS = xmlResultado.Replace("<Result>", "<Result>" + Environment.NewLine + "<Code>");
                                erroWS = erroWS.Replace("</Code>", "</Code>" + Environment.NewLine + "<Description>");
                                // When the reply has an event block, the event's own `cStat` and
                                // `xMotivo` go into the message; otherwise the whole rewritten
                                // reply is searched.
                                if (!(xmlResultado.IndexOf("<infEvento Id=") < 0))
                                {
                                    int p1 = erroWS.IndexOf("<infEvento Id=");
                                    int p2 = erroWS.IndexOf("</infEvento>") + "</infEvento>".Length;
                                    String ret = erroWS.Substring(p1, p2 - p1);
                                    if (!String.IsNullOrEmpty(ret))
                                        return "<Result><Code>100</Code><Description>Erro no cancelamento: " + util.RetornaValorTag(ret, "cStat") + " - " + util.RetornaValorTag(ret, "xMotivo") + "</Description></Result>";
                                }

                                return "<Result><Code>100</Code><Description>Erro no cancelamento: " + util.RetornaValorTag(erroWS, "cStat") + " - " + util.RetornaValorTag(erroWS, "xMotivo") + "</Description></Result>";
                            }

                        }
                        else
                            return "<Result><Code>100</Code><Description>Erro ao gerar o arquivo.</Description></Result>";
                    }
                    else
                        return "<Result><Code>100</Code><Description>Voçê precisa do arquivo que será cancelado para validar esse cancelamento contra a receita</Description></Result>";
                }
                else
                    return "<Result><Code>100</Code><Description>Erro ao assinar o XML.</Description></Result>";
            }
            else
                return "<Result><Code>101</Code><Description>Não foi possível validar a licença de uso</Description></Result>";
        }

        /// <summary>
        /// Calcula o dígito verificador da chave da NFe pelo módulo 11
        /// </summary>
        /// <param name="chaveSemDigito">Os 43 primeiros números da chave</param>
        /// <returns>O dígito verificador</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int CalculaDigitoVerificador(string chaveSemDigito)
        {
            // There is one weight per key digit, 43 in all, running 2 to 9 and repeating from the
            // rightmost digit.
            int[] wv = new int[] { 2, 3, 4, 5, 6, 7, 8, 9, 2, 3, 4, 5, 6, 7, 8, 9, 2, 3, 4, 5, 6, 7, 8, 9, 2, 3, 4, 5, 6, 7, 8, 9, 2, 3, 4, 5, 6, 7, 8, 9, 2, 3, 4 };
            String chave = chaveSemDigito;
            // Longer input throws, but shorter input is accepted and weighted from the right just
            // the same.
            if (chave.Length > 43)
                throw new Exception("Entre com apenas os 43 primeiros números da chave");
            int soma = 0;
            int cont = 0;
            for (int i = chave.Length - 1; i >= 0; i--)
            {
                // A non-digit character makes `Convert.ToInt32` throw.
                soma += Convert.ToInt32(chave[i].ToString()) * wv[cont];
                cont++;
            }
            // Example: for "12", the sum is 2×2 + 1×3 = 7, and 70 % 11 = 4, so the digit is 4.
            // When the result is 10 (sum 1 gives 10 % 11 = 10), the digit becomes 0.
            int mod = soma * 10 % 11;
            int val = mod;
            if (!(val < 10))
                val = 0;
            return val;
        }

        /// <summary>
        /// Gerar a chave de acesso da NFe
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ChaveAcessoNFe(string cUF, string dtEmissao, string cnpjEmissor, int modelo, int serie, int noNFe, int tpEmis, int codNum)
        {
            int outVar = 0;
            // A non-numeric `cUF` is treated as a state name and converted with `util.CodUFIBGE`;
            // numeric text is used as is.
            if (!int.TryParse(cUF, out outVar))
                cUF = util.CodUFIBGE(cUF).ToString();

            // The widths are: modelo 2 digits, serie 3, noNFe 9, tpEmis 1, codNum 8; for example,
            // serie 1 becomes "001". With a 2-digit UF and a 14-digit CNPJ the total is
            // 2+4+14+2+3+9+1+8 = 43 digits. Padding never truncates, so oversized values lengthen
            // the key, and `CalculaDigitoVerificador` throws past 43.
            String e = cUF + util.LimpaTexto(dtEmissao).Substring(2, 4) + util.LimpaTexto(cnpjEmissor) + String.Format("{0:00}", modelo) + String.Format("{0:000}", serie) + String.Format("{0:000000000}", noNFe) + String.Format("{0:0}", tpEmis) + String.Format("{0:00000000}", codNum);
            String res = e + CalculaDigitoVerificador(e).ToString();
            return res;
        }

        /// <summary>
        /// Imprime a CCe
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ImpCCe(string pathCCe, string pathPDF, int imp)
        {
            bool retorno = true;
            // Null paths are turned into empty strings before reaching `ImprimeCCe`.
            retorno = ImprimeCCe(pathCCe ?? "", pathPDF ?? "", imp);
            return retorno;
        }

        /// <summary>
        /// Imprime DPEC - Danfe
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NFeDPEC(string pathXML, string pathPDF, int tipoImp, bool formSeguranca, string nProtDpec)
        {
            // Success is reported only when `ImprimeDPEC` returns exactly 1.
            return (ImprimeDPEC(pathXML ?? "", pathPDF ?? "", tipoImp, nProtDpec) == 1);
        }

        /// <summary>
        /// Imprime DANFE
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NFeDanfe(string pathXML, string pathPDF, int tipoImp, bool formSeguranca)
        {
            // The protocol argument is always `String.Empty` here, and only a return value of 1
            // counts as success.
            return (ImprimeDanfe(pathXML ?? "", pathPDF ?? "", tipoImp, formSeguranca, String.Empty) == 1);
        }

        /// <summary>
        /// Gera o arquivo referente ao chNFe passado
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DistribuicaoNFe(string chNFe)
        {
            if (ValidaLicenca())
            {
                // The key is opened for writing but is only read below; it is closed at the end
                // through the null-conditional call.
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\nfec", true);
                // An empty or missing PathSalvarArquivos value, or a missing key, falls back to the
                // application startup path.
                String pathArquivos = ((Convert.ToString(key?.GetValue("PathSalvarArquivos")) == String.Empty) ? Application.StartupPath : key.GetValue("PathSalvarArquivos").ToString()) + "\\";
                String pathAutorizados = pathArquivos + "Autorizados\\" + chNFe.Substring(2, 4) + "\\";
                String retorno = String.Empty;
                // An existing `procNFe` file is returned at once, without reading any reply file
                // again.
                if (File.Exists(pathAutorizados + chNFe + "-procNFe.xml"))
                    retorno = pathAutorizados + chNFe + "-procNFe.xml";
                else
                {
                    // This looks for any entry in `Enviados` whose name ends with "<key>-nfe.xml".
                    string[] arquivos = Directory.GetFileSystemEntries(pathArquivos + "Enviados", "*" + chNFe + "-nfe.xml");
                    if (arquivos.Length == 0)
                        retorno = "Arquivo da NFe não encontrado.";
                    else
                    {
                        string fileb = string.Empty;
                        // When several files match, the last one in the returned order is used.
                        foreach (String file in arquivos)
                            fileb = file;
                        if (File.Exists(pathArquivos + "Retornos\\" + chNFe + "-pro-rec.xml"))
                        {
                            XmlDocument retorno1 = new XmlDocument();
                            retorno1.Load(pathArquivos + "Retornos\\" + chNFe + "-pro-rec.xml");
                            XmlNodeList retorno2 = retorno1.DocumentElement.ChildNodes;
                            XmlNode select = retorno2.Item(6);
                            // Children from index 6 onward are scanned, and the last one whose
                            // text contains this `chNFe` wins; if none matches, the default
                            // `Item(6)` stays selected.
                            for (int i = 6; i < retorno2.Count; i++)
                            {
                                if (retorno2.Item(i).InnerXml.IndexOf("<chNFe>" + chNFe + "</chNFe>") > 0)
                                    select = retorno2.Item(i);
                            }
                            // Only `cStat` 100 in the selected node leads to building the file;
                            // any other value returns the message text.
                            if (util.RetornaValorTag(select.InnerXml, "cStat") != "100")
                                retorno += util.MostrarMensagem("NFe não autorizada: " + util.RetornaValorTag(select.InnerXml, "xMotivo"), "Distribuição NFe", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            else
                            {
                                pathArquivos = pathArquivos + "Autorizados\\" + chNFe.Substring(2, 4) + "\\";
                                if (!Directory.Exists(pathArquivos))
                                    Directory.CreateDirectory(pathArquivos);
                                StringBuilder Auth = new StringBuilder();
                                Auth.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                                Auth.Append("<nfeProc xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"" + key.GetValue("versao") + "\">");
                                using (StreamReader lr = new StreamReader(fileb))
                                    while (!lr.EndOfStream)
                                        Auth.Append(lr.ReadLine().Remove(0, 38));
                                // `versao` is read from the registry, so the `nfeProc` and
                                // `protNFe` versions follow that setting.
                                Auth.Append("<protNFe versao=\"" + key.GetValue("versao") + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\">");
                                Auth.Append(select.InnerXml);
                                Auth.Append("</protNFe>");
                                Auth.Append("</nfeProc>");
                                StreamWriter Mysw = new StreamWriter(pathAutorizados + chNFe + "-procNFe.xml");
                                Mysw.Write(Auth.ToString());
                                Mysw.Close();
                                retorno = pathAutorizados + chNFe + "-procNFe.xml";
                            }
                        }
                        else
                        {
                            retorno += util.MostrarMensagem("Arquivo de retorno não encontrado: " + pathArquivos + "Retornos\\" + chNFe + "-pro-rec.xml", "Distribuição NFe", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // After the message is shown the result is reset, so a missing reply
                            // file gives the caller an empty string.
                            retorno = String.Empty;
                        }
                    }
                }
                key?.Close();
                return retorno;
            }
            else
                return "Não foi possível validar a licença de uso";
        }

        /// <summary>
        /// Carrega o FCI para ser incluído no DANFE
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NFeFCI(string pathXML, string pathArquivo)
        {
            if (ValidaLicenca())
            {
                // Prefixing with "" turns a null path into an empty string before `CarregaFCI` is
                // called.
                return CarregaFCI("" + pathXML, "" + pathArquivo);
            }
            else
                return false;
        }
    }
}
