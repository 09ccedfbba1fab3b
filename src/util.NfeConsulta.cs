/*
 * Queries the status of an NF-e by its access key against a SEFAZ web service and returns a
 * status-plus-message string. NfeConsulta reads its settings from a current-user registry key and
 * picks one of four web-service clients by the stored version value. Each branch sets the URL, an
 * optional proxy and the client certificate, builds the request XML from fixed fragments plus
 * version, environment and key, and calls the service. The response is saved to a file named after
 * the key, cut and parsed with RetornaValorTag, and one status value also starts DistribuicaoNFe
 * for the same key. With trace on, message boxes show the proxy, request and response.
 */
using System;
using System.Data;
using System.IO; // Instrucao necessaria para acessar a classe StreamWriter
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Net; // para usar o Webproxy e o NetworkCredential
using System.ServiceModel;
using ProtectedStrings;
using NFeAssincrono;
using NFeAssincronoFuncoes;

namespace nfec
{
  /// <summary>
  /// Calsse para consulta de NFe
  /// </summary>
  public partial class util
  {
    /// <summary>
    /// (111 - Consultar situação da NF-e). Artigo 19 / Anexo II do Manual de Integração - Contribuinte Emissor de NF-e e NFC-e e Consumidor - Versão 4.02
    /// </summary>
    /// <param name="tpAmb">Tipo de ambiente</param>
    /// <param name="noSerieCert">Número de série do certificado a ser usado</param>
    /// <param name="hostWS">URL do WebService</param>
    /// <param name="chNFe">Chave da NFe a Consultar</param>
    /// <param name="trace">Apresentar mensagens de rastreio</param>
    /// <returns>Situação e mensagem de retorno da consulta</returns>
    public string NfeConsulta(string tpAmb, string noSerieCert, string hostWS, string chNFe, bool trace)
    {
        // The key is opened writable and kept open through every branch and the output-file path,
        // since all of them read values from it; it is closed only after the response file is
        // written.
        RegistryKey key = Registry.CurrentUser.OpenSubKey(Strings.Get(74), true);
        Certificado certificado = new Certificado();
        // nVersao stays 1 when the value is missing or not numeric, because the empty catch
        // swallows the failure; it is only compared against 900 in the first branch.
        int nVersao = 1;
        try
        {
            nVersao = Convert.ToInt32(key.GetValue(Strings.Get(82370)).ToString());
        }
        catch { }
        // tpEmiss stays 0 on a missing or bad value; 6 and 7 pick fixed URLs in the first branch,
        // and the value is also handed to NFeConsTag on the asynchronous path.
        int tpEmiss = 0;
        try
        {
            tpEmiss = Convert.ToInt32(key.GetValue(Strings.Get(82384)).ToString());
        }
        catch { }
        // When the value is missing, versao stays empty, matches none of the compared strings and
        // falls through to the last else branch.
        string versao = string.Empty;
        try
        {
            versao = key.GetValue(Strings.Get(7426)).ToString().Trim();
        }
        catch { }
        XmlNode resposta;
        // The comparison is exact and case-sensitive against the trimmed registry text.
        if (versao == Strings.Get(77178))
        {
            #region Consulta NFe 2.00
            NFeConsulta2.NfeConsulta2 Consulta = new NFeConsulta2.NfeConsulta2();
            NFeConsulta2.nfeCabecMsg nfeCabecMsg = new NFeConsulta2.nfeCabecMsg();
            nfeCabecMsg.cUF = CodUFIBGE(key.GetValue(Strings.Get(13468)).ToString()).ToString();
            nfeCabecMsg.versaoDados = key.GetValue(Strings.Get(7426)).ToString();
            // IndexOf must be greater than 0, so a marker at position 0 is ignored. When found,
            // versaoDados becomes 4 characters of another registry value, starting one past the
            // marker's index in hostWS; a marker at index 40 gives Substring(41, 4) of that other
            // value.
            if (hostWS.IndexOf(Strings.Get(46728)) > 0)
            {
                nfeCabecMsg.versaoDados = key.GetValue(Strings.Get(8790)).ToString().Substring(hostWS.IndexOf(Strings.Get(46728)) + 1, 4);
            }
            Consulta.nfeCabecMsgValue = nfeCabecMsg;
            #region Define URL do WS - 2.00
            // URL precedence is tpEmiss 6, then 7, then nVersao >= 900, then hostWS cut at the
            // marker, else hostWS unchanged. With tpEmiss 0 and nVersao 950 the third case wins
            // even if hostWS holds the marker. The first three cases compare a registry value with
            // Strings.Get(240) to choose between two fixed URLs.
            if (tpEmiss == 6)
            {
                if (key.GetValue(Strings.Get(220)).ToString() == Strings.Get(240))
                    Consulta.Url = Strings.Get(87640);
                else
                    Consulta.Url = Strings.Get(87766);
                if (trace) MessageBox.Show(Strings.Get(82740), Strings.Get(84658), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            else if (tpEmiss == 7)
            {
                if (key.GetValue(Strings.Get(220)).ToString() == Strings.Get(240))
                    Consulta.Url = Strings.Get(87892);
                else
                    Consulta.Url = Strings.Get(88014);
                if (trace) MessageBox.Show(Strings.Get(83122), Strings.Get(84658), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            else if (nVersao >= 900)
            {
                if (key.GetValue(Strings.Get(220)).ToString() == Strings.Get(240))
                    Consulta.Url = Strings.Get(88160);
                else
                    Consulta.Url = Strings.Get(88288);
                if (trace) MessageBox.Show(Strings.Get(83446) + nVersao.ToString(), Strings.Get(88424), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            else if (hostWS.IndexOf(Strings.Get(46728)) > 0)
            {
                // Substring(0, index) drops the marker and everything after it; a marker at index
                // 40 keeps characters 0 to 39.
                Consulta.Url = hostWS.Substring(0, hostWS.IndexOf(Strings.Get(46728)));
            }
            else
            {
                Consulta.Url = hostWS;
            }
            #endregion Define URL do WS - 2.00
            #region Proxy
            RegistryKey key2 = Registry.CurrentUser.OpenSubKey(Strings.Get(49726));
            // The proxy URI is built as prefix, host, separator and port. An empty host leaves the
            // prefix directly followed by the separator, which is what the StartsWith test below
            // detects.
            string proxy = Strings.Get(49748) + key2.GetValue(Strings.Get(49766)).ToString().Trim() + Strings.Get(49778) + key2.GetValue(Strings.Get(11042)).ToString();
            string proxyUser = key2.GetValue(Strings.Get(49784)).ToString();
            string proxyPass = key2.GetValue(Strings.Get(49802)).ToString();
            key2.Close();
            // The proxy is set only when the proxy host, the user and the password are non-empty.
            if (!proxy.StartsWith(Strings.Get(49748) + Strings.Get(49778)) && proxyUser != String.Empty && proxyPass != String.Empty)
            {
                // The password is shown only as asterisks of the same length.
                if (trace) MessageBox.Show(Strings.Get(49816) + proxy + Strings.Get(49830) + proxyUser + Strings.Get(49856) + new string('*', proxyPass.Length), Strings.Get(49878), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                System.Net.WebProxy myProxy = new System.Net.WebProxy();
                Uri newUri = new Uri(proxy);
                // Associate the newUri object to 'myProxy' object so that new myProxy settings can be set.
                myProxy.Address = newUri;
                // Create a NetworkCredential object and associate it with the 
                // myProxy property of request object.
                myProxy.Credentials = new System.Net.NetworkCredential(proxyUser, proxyPass);
                Consulta.Proxy = myProxy;
            }
            #endregion
            string strXML;
            // The certificate is located by serial number through Certificado.BuscaNroSerie and
            // attached before the request is sent.
            Consulta.ClientCertificates.Add(certificado.BuscaNroSerie(noSerieCert, false, trace));
            strXML = Strings.Get(15430);
            // The request is assembled from a header fragment, the version value, the environment
            // and the key; LoadXml throws if the joined text is not well-formed XML, so every
            // inserted value must be free of markup characters.
            strXML = strXML + Strings.Get(88466) + nfeCabecMsg.versaoDados + Strings.Get(13440);
            strXML = strXML + Strings.Get(13524) + tpAmb + Strings.Get(88596) + chNFe + Strings.Get(88678);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(strXML);
            if (trace) MessageBox.Show(doc.DocumentElement.InnerXml, Strings.Get(88724));
            // The call is synchronous and returns the response node; the client is disposed right
            // after.
            resposta = Consulta.nfeConsultaNF2(doc.DocumentElement); // metodo sincrono
            if (trace) MessageBox.Show(resposta.InnerXml, Strings.Get(88800));
            Consulta.Dispose();
            #endregion
        }
        else if (versao == Strings.Get(20394))
        {
            #region Consulta NFe 3.00 e superior
            NFeConsulta3.NfeConsulta3 Consulta = new NFeConsulta3.NfeConsulta3();
            NFeConsulta3.nfeCabecMsg nfeCabecMsg = new NFeConsulta3.nfeCabecMsg();
            nfeCabecMsg.cUF = CodUFIBGE(key.GetValue(Strings.Get(13468)).ToString()).ToString();
            nfeCabecMsg.versaoDados = key.GetValue(Strings.Get(7426)).ToString();
            Consulta.nfeCabecMsgValue = nfeCabecMsg;
            // Unlike the first branch, this one uses hostWS unchanged and ignores tpEmiss and
            // nVersao.
            Consulta.Url = hostWS;
            #region Proxy
            RegistryKey key2 = Registry.CurrentUser.OpenSubKey(Strings.Get(49726));
            string proxy = Strings.Get(49748) + key2.GetValue(Strings.Get(49766)).ToString().Trim() + Strings.Get(49778) + key2.GetValue(Strings.Get(11042)).ToString();
            string proxyUser = key2.GetValue(Strings.Get(49784)).ToString();
            string proxyPass = key2.GetValue(Strings.Get(49802)).ToString();
            key2.Close();
            if (!proxy.StartsWith(Strings.Get(49748) + Strings.Get(49778)) && proxyUser != String.Empty && proxyPass != String.Empty)
            {
                if (trace) MessageBox.Show(Strings.Get(49816) + proxy + Strings.Get(49830) + proxyUser + Strings.Get(49856) + new string('*', proxyPass.Length), Strings.Get(49878), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                System.Net.WebProxy myProxy = new System.Net.WebProxy();
                Uri newUri = new Uri(proxy);
                // Associate the newUri object to 'myProxy' object so that new myProxy settings can be set.
                myProxy.Address = newUri;
                // Create a NetworkCredential object and associate it with the 
                // myProxy property of request object.
                myProxy.Credentials = new System.Net.NetworkCredential(proxyUser, proxyPass);
                Consulta.Proxy = myProxy;
            }
            #endregion
            string strXML;
            Consulta.ClientCertificates.Add(certificado.BuscaNroSerie(noSerieCert, false, trace));
            strXML = Strings.Get(15430);
            strXML = strXML + Strings.Get(88466) + nfeCabecMsg.versaoDados + Strings.Get(13440);
            strXML = strXML + Strings.Get(13524) + tpAmb + Strings.Get(88596) + chNFe + Strings.Get(88678);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(strXML);
            if (trace) MessageBox.Show(doc.DocumentElement.InnerXml, Strings.Get(88724));
            resposta = Consulta.nfeConsultaNF(doc.DocumentElement); // metodo sincrono
            if (trace) MessageBox.Show(resposta.InnerXml, Strings.Get(88800));
            Consulta.Dispose();
            #endregion
        }
        else if (versao == Strings.Get(27304)) // 4.00
        {
            #region Consulta NFe 4.00
            // data starts at a default and is replaced by the trimmed registry value when one
            // exists; only a match with Strings.Get(7990) selects the synchronous client, any
            // other value goes to the asynchronous path.
            string data = Strings.Get(8000);
            if (key.GetValue(Strings.Get(7812)) != null)
                data = key.GetValue(Strings.Get(7812)).ToString().Trim();
            if (data == Strings.Get(7990))
            {
                NFeConsultaProtocolo4.NFeConsultaProtocolo4 Consulta = new NFeConsultaProtocolo4.NFeConsultaProtocolo4();
                // Assigning SecurityProtocol replaces the process-wide setting with TLS 1.2 alone,
                // so it also applies to every later connection made by the process; it must be set
                // before the call below.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12; // TLS 1.2 obrigatorio
                Consulta.Url = hostWS;
                #region Proxy
                RegistryKey key2 = Registry.CurrentUser.OpenSubKey(Strings.Get(49726));
                string proxy = Strings.Get(49748) + key2.GetValue(Strings.Get(49766)).ToString().Trim() + Strings.Get(49778) + key2.GetValue(Strings.Get(11042)).ToString();
                string proxyUser = key2.GetValue(Strings.Get(49784)).ToString();
                string proxyPass = key2.GetValue(Strings.Get(49802)).ToString();
                key2.Close();
                if (!proxy.StartsWith(Strings.Get(49748) + Strings.Get(49778)) && proxyUser != String.Empty && proxyPass != String.Empty)
                {
                    if (trace) MessageBox.Show(Strings.Get(49816) + proxy + Strings.Get(49830) + proxyUser + Strings.Get(49856) + new string('*', proxyPass.Length), Strings.Get(49878), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    System.Net.WebProxy myProxy = new System.Net.WebProxy();
                    Uri newUri = new Uri(proxy);
                    // Associate the newUri object to 'myProxy' object so that new myProxy settings can be set.
                    myProxy.Address = newUri;
                    // Create a NetworkCredential object and associate it with the 
                    // myProxy property of request object.
                    myProxy.Credentials = new System.Net.NetworkCredential(proxyUser, proxyPass);
                    Consulta.Proxy = myProxy;
                }
                #endregion
                string strXML;
                Consulta.ClientCertificates.Add(certificado.BuscaNroSerie(noSerieCert, false, trace));
                // versao is overwritten with the untrimmed registry value for the request XML; the
                // branch choice was already made with the trimmed one.
                versao = key.GetValue(Strings.Get(7426)).ToString();
                strXML = Strings.Get(15430);
                strXML = strXML + Strings.Get(88466) + versao + Strings.Get(13440);
                strXML = strXML + Strings.Get(13524) + tpAmb + Strings.Get(88596) + chNFe + Strings.Get(88678);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(strXML);
                if (trace) MessageBox.Show(doc.DocumentElement.InnerXml, Strings.Get(88880));
                resposta = Consulta.nfeConsultaNF(doc.DocumentElement); // metodo sincrono
                if (trace) MessageBox.Show(resposta.InnerXml, Strings.Get(88956));
                Consulta.Dispose();
            }
            else // Executa metodo assincrono
            {
                // The asynchronous path carries host, certificate serial, environment, emission
                // type, trace flag and trimmed UF in NFeConsTag instead of configuring a client
                // here; no proxy is read in this path.
                NFeConsTag NFeConsTag = new NFeConsTag();
                NFeConsTag.SetHostWS(hostWS);
                NFeConsTag.SetNumeroSerie(noSerieCert);
                NFeConsTag.SetTipoAmbiente(tpAmb);
                NFeConsTag.TipoEmissao = tpEmiss;
                NFeConsTag.SetTrace(trace);

                NFeConsTag.UF = key.GetValue(Strings.Get(13468)).ToString().Trim();
                string versaoNFe = key.GetValue(Strings.Get(7426)).ToString();
                string strXML = Strings.Get(15430);
                strXML = strXML + Strings.Get(88466) + versaoNFe + Strings.Get(13440);
                strXML = strXML + Strings.Get(13524) + tpAmb + Strings.Get(88596) + chNFe + Strings.Get(88678);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(strXML);
                if (trace) MessageBox.Show(doc.DocumentElement.InnerXml, Strings.Get(88880));
                // NFeConsultaProtocolo4Func receives the Certificado instance itself rather than a
                // certificate looked up by serial.
                resposta = NFeConsultaFuncoes.NFeConsultaProtocolo4Func(NFeConsTag, NFeConsultaFuncoes.EnumNfeServico.NFeConsultaProtocolo4, doc.DocumentElement, certificado);
                if (trace) MessageBox.Show(resposta.InnerXml, Strings.Get(88956));
            }
            #endregion
        }
        else
        {
            #region Consulta NFe 1.00
            sefazNfeConsulta.NfeConsulta Consulta = new sefazNfeConsulta.NfeConsulta();
            sefazNfeConsulta.nfeCabecMsg nfeCabecMsg = new sefazNfeConsulta.nfeCabecMsg();
            Consulta.Url = hostWS;
            nfeCabecMsg.cUF = CodUFIBGE(key.GetValue(Strings.Get(13468)).ToString()).ToString();
            nfeCabecMsg.versaoDados = key.GetValue(Strings.Get(7426)).ToString();
            Consulta.nfeCabecMsgValue = nfeCabecMsg;
            Consulta.ClientCertificates.Add(certificado.BuscaNroSerie(noSerieCert, false, trace));
            // This branch builds its request from different leading fragments and passes no proxy;
            // its trace shows the header object through its ToString and never shows the response.
            string strXML = Strings.Get(89036) + nfeCabecMsg.versaoDados + Strings.Get(89242) + tpAmb + Strings.Get(88596) + chNFe + Strings.Get(88678);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(strXML);
            if (trace) MessageBox.Show(Strings.Get(87442) + nfeCabecMsg + Strings.Get(87468) + strXML, Strings.Get(89264));
            resposta = Consulta.nfeConsultaNF(doc.DocumentElement);
            Consulta.Dispose();
            #endregion
        }
        // Cria arquivo XML com Retorno
        StreamWriter SW_SADT = new StreamWriter((key.GetValue(Strings.Get(4392)).ToString() == string.Empty ? Application.StartupPath : key.GetValue(Strings.Get(4392)).ToString()) + Strings.Get(50144) + chNFe + Strings.Get(51044));
        // The writer above targets the registry folder, or Application.StartupPath when that value
        // is empty, with chNFe in the file name; an existing file with that name is overwritten,
        // and the response InnerXml is wrapped between two fixed fragments.
        SW_SADT.WriteLine(Strings.Get(89338) + resposta.InnerXml + Strings.Get(89448));
        SW_SADT.Close();

        key.Close();
        // A response holding only text has an empty InnerXml, so InnerText is used instead.
        string retorno = resposta.InnerXml == string.Empty ? resposta.InnerText : resposta.InnerXml;
        // As linhas a seguir deletam os campos referentes a assinatura digital dos
        // arquivos XML de retorno do sefaz, pois ao serem chamados na funcao RetornaValorTag as
        // tags destas assinaturas estavam gerando conflito.
        retorno = retorno.Replace(Strings.Get(51210), string.Empty).Replace(Strings.Get(51222), string.Empty);
        // The cut point is found in retorno itself, after the fragments above are removed.
        int posRetorno = retorno.IndexOf(Strings.Get(51234)) >= 0 ? retorno.IndexOf(Strings.Get(51234)) : retorno.IndexOf(Strings.Get(89484));
        // posRetorno is the first marker's index, or the second's when the first is absent.
        // IndexOf gives -1 when neither is found and 0 at the start, and both leave retorno whole;
        // an index of 120 keeps the text from 120 on.
        if (posRetorno > 0)
        {
            retorno = retorno.Substring(posRetorno);
        }
        // erroCod is appended to the message below only when its tag yields non-empty text.
        string erroCod = RetornaValorTag(retorno, Strings.Get(16358)).Trim();
        // The message joins two tag values with a separator, strips two fragments, trims, then
        // adds the error suffix when erroCod is present.
        retorno = Convert.ToString(RetornaValorTag(retorno, Strings.Get(16656)) + Strings.Get(13188) + RetornaValorTag(retorno, Strings.Get(51274))).Replace(Strings.Get(16526), string.Empty).Replace(Strings.Get(89524), string.Empty).Trim() + (erroCod == string.Empty ? string.Empty : Strings.Get(89634) + erroCod);
        // status is read from the full response InnerXml, not from the cut retorno, so its tag is
        // found even when it lies before the cut point.
        String status = RetornaValorTag(resposta.InnerXml, Strings.Get(19894)).Replace(Strings.Get(50356), string.Empty);
        // Executa Download automatico
        if (status == Strings.Get(53728))
        {
            // A failure in DistribuicaoNFe does not propagate; its message is appended to retorno
            // through MostrarMensagem and the query result is still returned.
            nfecsharp NFe = new nfecsharp();
            try
            {
                NFe.DistribuicaoNFe(chNFe);
            }
            catch (System.Exception ex)
            {
                retorno += MostrarMensagem(ex.Message, Strings.Get(89666));
            }
        }
        // The separator is added only when a status was found, so an empty status adds nothing to
        // the result.
        status = status != string.Empty ? status + Strings.Get(152) : status;
        // When the composed message is empty the raw InnerText is returned without the status
        // prefix.
        return retorno == string.Empty ? resposta.InnerText : status + retorno;
    }
  }
}
