/*
 * Sends a status-service query for NFe and returns a short text built from the reply. The layout
 * version read through ParametroConfig("LAYOUTXSD") chooses the client: a 2.00, 3.00 or 4.00
 * generated SOAP client, a ParametrosWebService/WebServiceNFe call under 4.00, or an older client
 * for any other value. Every path reads UF and LAYOUTXSD from the registry key under util.BaseKey
 * and builds a consStatServ message with tpAmb, cUF and xServ STATUS. It then sends the message
 * with the certificate chosen by noSerieCert and reduces the reply to dhRecbto followed by
 * xMotivo. When trace is true, message boxes show the URL, proxy, message and reply along the way.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;
namespace nfec
{
  public partial class util
  {
    #region NFeStatusServico
    /// <summary>
    /// Consultar Status do Serviço 
    /// Metodo alterado para suporta a versão do layout 2.00 da NFe
    /// </summary>
    /// <param name="cUF">Codigo do Estado</param>
    /// <param name="tpAmb">Tipo de Ambiente: 1-Produção, 2-Homologação</param>
    /// <param name="noSerieCert">Numero de serie do Certificado Digital</param>
    /// <param name="hostWS">Host da WebService da SEFAZ</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string NfeStatusServico(string cUF, string tpAmb, string noSerieCert, string hostWS, bool trace)
    {
      #region Cria as variaveis para a conexão
      // The one Certificado instance is used by every path, either to look up the client
      // certificate by serial number or to be handed to WebServiceNFe.Consultar.
      Certificado cert = new Certificado();
      // Opened writable, and read by every branch for UF and LAYOUTXSD. Each branch closes it just
      // before its return.
      RegistryKey cnfIni = Registry.CurrentUser.OpenSubKey(util.BaseKey, true);
      // Starts empty so that a failing ParametroConfig leaves a value that matches no layout,
      // which sends the call to the final else branch.
      string tipoHardWare = string.Empty;
      try
      {
        tipoHardWare = ParametroConfig("LAYOUTXSD", string.Empty);
      }
      catch
      { }
      #endregion

      #region LAYOUT - 2.0
      // Only exact text matches choose a layout. "2.00", "3.00" and "4.00" have their own
      // branches, and anything else, including "2.0" or an empty string, uses the older client at
      // the end.
      if (tipoHardWare == "2.00")
      {
        #region NFeStatusServico2 - webservice SEFAZ
        nfec.NFeStatusServico2.NfeStatusServico2 Servico = new nfec.NFeStatusServico2.NfeStatusServico2();

        nfec.NFeStatusServico2.nfeCabecMsg cabecMsg = new nfec.NFeStatusServico2.nfeCabecMsg();
        // The UF value is passed through CodUFIBGE and its result turned to text. The same
        // cabecMsg.cUF is later written into the message body, so header and body agree.
        cabecMsg.cUF = CodUFIBGE(cnfIni.GetValue("UF").ToString()).ToString(); //Codigo do Estado
        cabecMsg.versaoDados = cnfIni.GetValue("LAYOUTXSD").ToString(); // versao do layout
        Servico.nfeCabecMsgValue = cabecMsg;

        // Defaults to 1 when frmNFETPEMISSAO is missing (ToString on null throws) or not numeric
        // (Convert throws FormatException). Both cases are swallowed, so the value stays below 900
        // and hostWS is used unless TPAMB is 6 or 7.
        int TPEMIS = 1;
        try
        {
          TPEMIS = Convert.ToInt32(cnfIni.GetValue("frmNFETPEMISSAO").ToString());
        }
        catch
        { }

        // Defaults to 0 on a missing or non-numeric value, which matches neither 6 nor 7.
        int TPAMB = 0;
        try
        {
          TPAMB = Convert.ToInt32(cnfIni.GetValue("frmNFETPAMB").ToString());
        }
        catch
        { }

        // RECUPERANDO/DEFININDO A URL/ENDERECO DO WEBSERVICE
        if (TPAMB == 6)
        {
          // Only the exact WSESCOLHA value "HOM2" selects the first fixed URL, and any other value
          // selects the second. Unlike the numeric settings, this read is not wrapped in
          // try/catch.
          if (cnfIni.GetValue("WSESCOLHA").ToString() == "HOM2")
            Servico.Url = "https://hom.nfe.sefaz.rs.gov.br/ws/nfeconsulta/nfestatusservico2.asmx"; //Homologacao RS	
          else
            Servico.Url = "https://homologacao.nfe.fazenda.sp.gov.br/ws/nfeconsulta2.asmx"; //Homologacao
          // The message box is informational only. The URL has already been set above it.
          if (trace) MessageBox.Show("AMBIENTE DE HOMOLOGAÇÃO NACIONAL", "ENDERECO DO WEBSERVICE", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }
        else if (TPAMB == 7)
        {
          // Same two-way choice as for TPAMB 6, but the "HOM2" URL here uses plain http.
          if (cnfIni.GetValue("WSESCOLHA").ToString() == "HOM2")
            Servico.Url = "http://homnfe.sefaz.rs.gov.br/ws/nfeconsulta/nfestatusservico2.asmx"; //Homologacao RS
          else
            Servico.Url = "https://homologacao.nfe.fazenda.sp.gov.br/ws/nfeconsulta2.asmx"; //Homologacao
          if (trace) MessageBox.Show("AMBIENTE DE HOMOLOGAÇÃO REGIONAL", "ENDERECO DO WEBSERVICE", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        // TPAMB 6 and 7 keep their URL; otherwise a TPEMIS of 900 or more picks a fixed URL, and
        // any lower TPEMIS uses hostWS.
        else if (TPEMIS >= 900)
        {
          //Produção Regional (SVR)					
          if (cnfIni.GetValue("WSESCOLHA").ToString() == "HOM2")
            Servico.Url = "http://homnfe.sefaz.rs.gov.br/ws/nfeconsulta/nfestatusservico2.asmx"; //Homologacao RS
          else
            Servico.Url = "https://homologacao.nfe.fazenda.sp.gov.br/ws/nfeconsulta2.asmx"; //Homologacao
          // The emission type is appended so the user can see which value reached this branch. For
          // example, TPEMIS 900 shows "... - EMISSÃO: 900".
          if (trace) MessageBox.Show("AMBIENTE DE HOMOLOGAÇÃO REGIONAL - EMISSÃO: " + TPEMIS.ToString(), "ENDERECO DO WEBSERVICE", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else
          Servico.Url = hostWS;

        //VERIFICANDO E COLOCANDO O USUARIO E SENHA DO PROXY
        RegistryKey cnfProxy = Registry.CurrentUser.OpenSubKey(util.BaseKey + "\\NFe-proxy");
        string server = "http://" + cnfProxy.GetValue("Servidor").ToString() + ":" + cnfProxy.GetValue("Porta-Servidor").ToString();
        string userProxy = cnfProxy.GetValue("Usuario").ToString();
        string senProxy = cnfProxy.GetValue("Senha").ToString();
        // The key can be closed here because the four values have already been copied into
        // strings.
        cnfProxy.Close();

        // A proxy is only attached when the server, user and password are filled; without them the
        // service keeps its default proxy settings.
        if (!server.StartsWith("http://:") && userProxy != string.Empty && senProxy != string.Empty)
        {
          // SE USAR PROXY CARAGA OS DADOS E ACRESCENTA NA CLASSE
          if (trace) MessageBox.Show("SERVIDOR: " + server + "\nUSUARIO: " + userProxy + "\nSENHA: " + "****", "DADOS DO PROXY", MessageBoxButtons.OK, MessageBoxIcon.Information);
          // A WebProxy is built with the address and credentials read above, and it replaces the
          // proxy of this client only.
          WebProxy prox = new WebProxy();
          Uri newUri = new Uri(server);
          NetworkCredential myNetworkCredential = new NetworkCredential(userProxy, senProxy);
          prox.Address = newUri;
          prox.Credentials = myNetworkCredential;
          Servico.Proxy = prox;
        }
        // FIM - PROXY      
        //Informando o certificado a ser usado na conexão (pode ser informado um ou mais)
        Servico.ClientCertificates.Add(cert.BuscaNroSerie(noSerieCert, true, trace));

        //Monta a string com o xml a ser enviado
        String mensagemXML = "<consStatServ versao=\"" + cabecMsg.versaoDados + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\">" +
          "<tpAmb>" + tpAmb + "</tpAmb>" +
          "<cUF>" + cabecMsg.cUF + "</cUF>" +
          "<xServ>STATUS</xServ>" +
          "</consStatServ>";
        //Cria um objeto XML para conter a mensagem
        XmlDocument xmlNfeDadosMsg = new XmlDocument();
        // LoadXml throws XmlException if tpAmb, the version or the UF code contain text that
        // breaks the markup, for example a "<" character.
        xmlNfeDadosMsg.LoadXml(mensagemXML);

        //Recupera o retorno da consulta do serviço
        if (trace) MessageBox.Show(xmlNfeDadosMsg.DocumentElement.InnerXml, "MENSAGEM ENVIADA");
        // Only the consStatServ element is passed. The generated client adds the SOAP envelope and
        // the nfeCabecMsg header set earlier.
        XmlNode retorno = Servico.nfeStatusServicoNF2(xmlNfeDadosMsg.DocumentElement);

        Servico.Dispose();

        if (trace) MessageBox.Show("WEBSERVICE: " + Servico.Url + "\nRETORNO: " + retorno.InnerXml, "RETORNO");

        //Retorna a string com o conteúdo do resultado da consulta
        string resultado = (retorno.InnerXml == string.Empty ? retorno.InnerText : retorno.InnerXml);
        // The outer retConsStatServ start and end tags are removed as literal text.
        // RetornaValorTag then works on the inner elements, but only when the reply's opening tag
        // matches this exact string, attributes included.
        resultado = resultado.Replace("<retConsStatServ xmlns=\"http://www.portalfiscal.inf.br/nfe\">", string.Empty).Replace("</retConsStatServ>", string.Empty);
        // AGUANRDA AS MILESIMAS DE SEGUNDOS PARA COLOCAR NO RETORNO
        string dhRecbto = RetornaValorTag(resultado, "dhRecbto").Trim().Replace("-03:00", string.Empty);
        // A value such as "10:15:30-03:00" loses the offset at the line above and becomes
        // "10:15:30.000" here. An empty dhRecbto stays empty, so nothing is prefixed.
        if (dhRecbto != string.Empty) dhRecbto = dhRecbto + ".000";

        // From here on, resultado holds only the xMotivo text.
        resultado = RetornaValorTag(resultado, "xMotivo").Replace("</retConsStatServ>", string.Empty);
        cnfIni.Close();

        // The timestamp and reason are joined with no separator, so dhRecbto "10:15:30.000" and
        // xMotivo "X" give "10:15:30.000X". When xMotivo is empty, the raw InnerText of the reply
        // is returned instead.
        return (resultado == string.Empty ? retorno.InnerText : dhRecbto + resultado);
        #endregion
      }
      else if (tipoHardWare == "3.00")
      {
        #region NFeStatusServico3 webserver SEFAZ
        // The 3.00 path always uses hostWS. It has none of the TPAMB/TPEMIS URL selection of the
        // 2.00 path.
        nfec.NFeStatusServico3.NfeStatusServico3 Servico = new nfec.NFeStatusServico3.NfeStatusServico3();

        // RECUPERANDO/DEFININDO A URL/ENDERECO DO WEBSERVICE
        Servico.Url = hostWS;

        nfec.NFeStatusServico3.nfeCabecMsg cabecMsg = new nfec.NFeStatusServico3.nfeCabecMsg();
        // The header is built as in the 2.00 path, but from this client's own nfeCabecMsg type.
        cabecMsg.cUF = CodUFIBGE(cnfIni.GetValue("UF").ToString()).ToString();
        cabecMsg.versaoDados = cnfIni.GetValue("LAYOUTXSD").ToString();
        Servico.nfeCabecMsgValue = cabecMsg;

        RegistryKey cnfProxy = Registry.CurrentUser.OpenSubKey(util.BaseKey + "\\NFe-proxy");
        string server = "http://" + cnfProxy.GetValue("Servidor").ToString() + ":" + cnfProxy.GetValue("Porta-Servidor").ToString();
        string userProxy = cnfProxy.GetValue("Usuario").ToString();
        string senProxy = cnfProxy.GetValue("Senha").ToString();
        cnfProxy.Close();

        // All three settings must be filled in. A host and user with an empty password leaves the
        // client's default proxy in place.
        if (!server.StartsWith("http://:") && userProxy != string.Empty && senProxy != string.Empty)
        {
          // SE USAR PROXY CARAGA OS DADOS E ACRESCENTA NA CLASSE
          if (trace) MessageBox.Show("SERVIDOR: " + server + "\nUSUARIO: " + userProxy + "\nSENHA: " + "****", "DADOS DO PROXY", MessageBoxButtons.OK, MessageBoxIcon.Information);
          WebProxy prox = new WebProxy();
          Uri newUri = new Uri(server);
          NetworkCredential myNetworkCredential = new NetworkCredential(userProxy, senProxy);
          prox.Address = newUri;
          prox.Credentials = myNetworkCredential;
          Servico.Proxy = prox;
        }
        //Informando o certificado a ser usado na conexão (pode ser informado um ou mais)
        Servico.ClientCertificates.Add(cert.BuscaNroSerie(noSerieCert, true, trace));

        //Monta a string com o xml a ser enviado
        String mensagemXML = "<consStatServ versao=\"" + cabecMsg.versaoDados + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\">" +
          "<tpAmb>" + tpAmb + "</tpAmb>" +
          "<cUF>" + CodUFIBGE(cnfIni.GetValue("UF").ToString()).ToString() + "</cUF>" +
          "<xServ>STATUS</xServ>" +
          "</consStatServ>";
        //Cria um objeto XML para conter a mensagem
        XmlDocument xmlNfeDadosMsg = new XmlDocument();
        // The body's cUF is computed again from the registry rather than taken from cabecMsg. With
        // an unchanged UF value, both give the same code.
        xmlNfeDadosMsg.LoadXml(mensagemXML);

        //Recupera o retorno da consulta do serviço
        if (trace) MessageBox.Show(xmlNfeDadosMsg.DocumentElement.InnerXml, "MENSAGEM ENVIADA");
        // This client's method is nfeStatusServicoNF, while the 2.00 client calls
        // nfeStatusServicoNF2.
        XmlNode retorno = Servico.nfeStatusServicoNF(xmlNfeDadosMsg.DocumentElement);

        Servico.Dispose();

        if (trace) MessageBox.Show("WEBSERVICE: " + Servico.Url + "\nRETORNO: " + retorno.InnerXml, "RETORNO");

        //Retorna a string com o conteúdo do resultado da consulta
        string resultado = (retorno.InnerXml == string.Empty ? retorno.InnerText : retorno.InnerXml);
        // Reply handling from here to the return matches the 2.00 path: strip the wrapper, extract
        // dhRecbto and xMotivo, and fall back to InnerText.
        resultado = resultado.Replace("<retConsStatServ xmlns=\"http://www.portalfiscal.inf.br/nfe\">", string.Empty).Replace("</retConsStatServ>", string.Empty);
        // AGUANRDA AS MILESIMAS DE SEGUNDOS PARA COLOCAR NO RETORNO
        string dhRecbto = RetornaValorTag(resultado, "dhRecbto").Trim().Replace("-03:00", string.Empty);
        if (dhRecbto != string.Empty) dhRecbto = dhRecbto + ".000";

        resultado = RetornaValorTag(resultado, "xMotivo").Replace("</retConsStatServ>", string.Empty);
        cnfIni.Close();

        return (resultado == string.Empty ? retorno.InnerText : dhRecbto + resultado);
        #endregion
      }
      #endregion
      #region LAYOUT - 4.0
      else if (tipoHardWare == "4.00")
      {
        // When WSCONEXAO is absent, the value stays "NATIVA". After trimming, only the exact value
        // "SOAP" selects the generated client, and any other text takes the ParametrosWebService
        // path.
        string tipoConexao = "NATIVA";
        if (cnfIni.GetValue("WSCONEXAO") != null) tipoConexao = cnfIni.GetValue("WSCONEXAO").ToString().Trim();

        // Parsed with the same default of 0 as in the 2.00 path. Only the non-SOAP branch uses it.
        int TPAMB = 0;
        try
        {
          TPAMB = Convert.ToInt32(cnfIni.GetValue("frmNFETPAMB").ToString());
        }
        catch
        { }

        if (tipoConexao == "SOAP")
        {
          #region NFeStatusServico4 webservice SEFAZ
          nfec.NFeStatusServico4.NFeStatusServico4 Servico = new nfec.NFeStatusServico4.NFeStatusServico4();
          // ServicePointManager.SecurityProtocol is process-wide, so TLS 1.2 also applies to later
          // connections made anywhere in the process. It is assigned before the client sends
          // anything.
          ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

          // RECUPERANDO/DEFININDO A URL/ENDERECO DO WEBSERVICE
          Servico.Url = hostWS;

          RegistryKey cnfProxy = Registry.CurrentUser.OpenSubKey(util.BaseKey + "\\NFe-proxy");
          // Same proxy construction and empty-host rule as the other SOAP paths.
          string server = "http://" + cnfProxy.GetValue("Servidor").ToString() + ":" + cnfProxy.GetValue("Porta-Servidor").ToString();
          string userProxy = cnfProxy.GetValue("Usuario").ToString();
          string senProxy = cnfProxy.GetValue("Senha").ToString();
          cnfProxy.Close();

          if (!server.StartsWith("http://:") && userProxy != string.Empty && senProxy != string.Empty)
          {
            // SE USAR PROXY CARAGA OS DADOS E ACRESCENTA NA CLASSE
            if (trace) MessageBox.Show("SERVIDOR: " + server + "\nUSUARIO: " + userProxy + "\nSENHA: " + "****", "DADOS DO PROXY", MessageBoxButtons.OK, MessageBoxIcon.Information);
            WebProxy prox = new WebProxy();
            Uri newUri = new Uri(server);
            NetworkCredential myNetworkCredential = new NetworkCredential(userProxy, senProxy);
            prox.Address = newUri;
            prox.Credentials = myNetworkCredential;
            Servico.Proxy = prox;
          }
          // Read here because this path has no header object to hold the version. It is used only
          // in the message body.
          string versaoDados = cnfIni.GetValue("LAYOUTXSD").ToString();
          //Informando o certificado a ser usado na conexão (pode ser informado um ou mais)
          Servico.ClientCertificates.Add(cert.BuscaNroSerie(noSerieCert, true, trace));

          //Monta a string com o xml a ser enviado
          String mensagemXML = "<consStatServ versao=\"" + versaoDados + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\">" +
            "<tpAmb>" + tpAmb + "</tpAmb>" +
            "<cUF>" + CodUFIBGE(cnfIni.GetValue("UF").ToString()).ToString() + "</cUF>" +
            "<xServ>STATUS</xServ>" +
            "</consStatServ>";
          //Cria um objeto XML para conter a mensagem
          XmlDocument xmlNfeDadosMsg = new XmlDocument();
          xmlNfeDadosMsg.LoadXml(mensagemXML);

          //Recupera o retorno da consulta do serviço
          if (trace) MessageBox.Show(xmlNfeDadosMsg.DocumentElement.InnerXml, "MENSAGEM ENVIADA");
          // The reply is handled the same way as in the other generated-client paths.
          XmlNode retorno = Servico.nfeStatusServicoNF(xmlNfeDadosMsg.DocumentElement);

          Servico.Dispose();

          if (trace) MessageBox.Show("WEBSERVICE: " + Servico.Url + "\nRETORNO: " + retorno.InnerXml, "RETORNO");

          //Retorna a string com o conteúdo do resultado da consulta
          string resultado = (retorno.InnerXml == string.Empty ? retorno.InnerText : retorno.InnerXml);
          resultado = resultado.Replace("<retConsStatServ xmlns=\"http://www.portalfiscal.inf.br/nfe\">", string.Empty).Replace("</retConsStatServ>", string.Empty);
          string dhRecbto = RetornaValorTag(resultado, "dhRecbto").Trim().Replace("-03:00", string.Empty);
          // Same ".000" suffix rule: added only when a dhRecbto value was found.
          if (dhRecbto != string.Empty) dhRecbto = dhRecbto + ".000";

          resultado = RetornaValorTag(resultado, "xMotivo").Replace("</retConsStatServ>", string.Empty);
          cnfIni.Close();

          // Same result rule: timestamp joined to xMotivo, or the raw reply text when xMotivo is
          // empty.
          return (resultado == string.Empty ? retorno.InnerText : dhRecbto + resultado);
          #endregion
        }
        else
        {
          #region Novo Webservice - Nova estrutura de Classs
          // This branch reads no NFe-proxy settings and builds no header object. URL, certificate
          // serial, WSESCOLHA, TPAMB, trace and UF are all handed to ParametrosWebService, and
          // WebServiceNFe.Consultar sends the message.
          string UF = cnfIni.GetValue("UF").ToString();

          ParametrosWebService ws = new ParametrosWebService();
          ws.DefinirUrl(hostWS);
          ws.DefinirNroSerieCertificado(noSerieCert);
          // Unlike the 2.00 path, WSESCOLHA is trimmed before use. A missing value still throws on
          // ToString.
          ws.DefinirWSEscolha(cnfIni.GetValue("WSESCOLHA").ToString().Trim());
          // TipoEmissao receives TPAMB, the parsed frmNFETPAMB value, which is 0 when that setting
          // is missing or not numeric.
          ws.TipoEmissao = TPAMB;
          ws.DefinirTrace(trace);
          ws.UF = UF;

          string versaoDados = cnfIni.GetValue("LAYOUTXSD").ToString();
          string cDOC = "<consStatServ versao=\"" + versaoDados + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\">" +
            "<tpAmb>" + tpAmb + "</tpAmb>" +
            "<cUF>" + CodUFIBGE(cnfIni.GetValue("UF").ToString()).ToString() + "</cUF>" +
            "<xServ>STATUS</xServ>" +
            "</consStatServ>";
          XmlDocument doc = new XmlDocument();

          doc.LoadXml(cDOC);
          if (trace) MessageBox.Show(doc.DocumentElement.InnerXml, "MENSAGEM ENVIADA");
          // The Certificado object is passed as is, together with the serial set through
          // DefinirNroSerieCertificado, rather than a certificate already looked up here.
          XmlNode retorno = WebServiceNFe.Consultar(ws, WebServiceNFe.enConsultasNFeDest.StatusServico, doc.DocumentElement, cert);

          // The trace shows hostWS because this path has no client object with a Url property.
          if (trace) MessageBox.Show("WEBSERVICE: " + hostWS + "\nRETORNO: " + retorno.InnerXml, "RETORNO");

          // When the reply has no child markup, its InnerText is used instead, as in the other
          // paths.
          string Resultado = (retorno.InnerXml == string.Empty ? retorno.InnerText : retorno.InnerXml);
          Resultado = Resultado.Replace("<retConsStatServ xmlns=\"http://www.portalfiscal.inf.br/nfe\">", string.Empty).Replace("</retConsStatServ>", string.Empty);
          string dhRecbto = RetornaValorTag(Resultado, "dhRecbto").Trim().Replace("-03:00", string.Empty);
          if (dhRecbto != string.Empty) dhRecbto = dhRecbto + ".000";

          Resultado = RetornaValorTag(Resultado, "xMotivo").Replace("</retConsStatServ>", string.Empty);
          cnfIni.Close();

          // Same result rule as the other branches.
          return (Resultado == string.Empty ? retorno.InnerText : dhRecbto + Resultado);
          #endregion
        }
      }
      #endregion
      #region DEFINIDO LAYOUT 1
      else
      {
        #region Antigo Webservice - Antes da nova estrutura de Classs - Velhas Bibliotecas do Hardware
        // Reached for any LAYOUTXSD other than "2.00", "3.00" or "4.00", including the empty value
        // left when ParametroConfig failed. No proxy settings are applied on this path.
        nfec.sefazNfeStatusServico.NfeStatusServico Servico = new nfec.sefazNfeStatusServico.NfeStatusServico();
        nfec.sefazNfeStatusServico.nfeCabecMsg cabecMsg = new nfec.sefazNfeStatusServico.nfeCabecMsg();
        Servico.Url = hostWS;
        cabecMsg.cUF = CodUFIBGE(cnfIni.GetValue("UF").ToString()).ToString(); //Codigo do Estado
        cabecMsg.versaoDados = cnfIni.GetValue("LAYOUTXSD").ToString(); // versao do layout
        Servico.nfeCabecMsgValue = cabecMsg;
        Servico.ClientCertificates.Add(cert.BuscaNroSerie(noSerieCert, true, trace));
        // Unlike the other paths, consStatServ is wrapped in an nfeDadosMsg element with its own
        // namespace, and that wrapper is the element sent.
        string dados =
          "<nfeDadosMsg xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/NfeStatusServico\">" +
          "<consStatServ versao=\"" + cnfIni.GetValue("LAYOUTXSD").ToString() + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\">" +
          "<tpAmb>" + tpAmb + "</tpAmb>" +
          "<cUF>" + CodUFIBGE(cnfIni.GetValue("UF").ToString()).ToString() + "</cUF>" +
          "<xServ>STATUS</xServ>" +
          "</consStatServ></nfeDadosMsg>";

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(dados);
        // The trace shows the raw message string and URL before sending, not the parsed element as
        // the other paths do.
        if (trace) MessageBox.Show("WEBSERVICE: " + Servico.Url + "\nMENSAGEM: " + dados, "MENSAGEM ENVIADA");
        // The wrapper element goes as the body, and the header set in cabecMsg travels separately.
        XmlNode retorno = Servico.nfeStatusServicoNF(doc.DocumentElement);
        Servico.Dispose();
        if (trace) MessageBox.Show("WEBSERVICE: " + Servico.Url + "\nRETORNO: " + retorno.InnerXml, "RETORNO");
        string Resultado = (retorno.InnerXml == string.Empty ? retorno.InnerText : retorno.InnerXml);
        // Reply reduction from here to the return follows the same steps as the other branches.
        Resultado = Resultado.Replace("<retConsStatServ xmlns=\"http://www.portalfiscal.inf.br/nfe\">", string.Empty).Replace("</retConsStatServ>", string.Empty);
        // AGUANRDA AS MILESIMAS DE SEGUNDOS PARA COLOCAR NO RETORNO
        string dhRecbto = RetornaValorTag(Resultado, "dhRecbto").Trim().Replace("-03:00", string.Empty);
        // As elsewhere, ".000" is added only when dhRecbto was present.
        if (dhRecbto != string.Empty) dhRecbto = dhRecbto + ".000";

        Resultado = RetornaValorTag(Resultado, "xMotivo").Replace("</retConsStatServ>", string.Empty);
        cnfIni.Close();

        // The result is dhRecbto plus xMotivo, or the reply's InnerText when xMotivo came back
        // empty.
        return (Resultado == string.Empty ? retorno.InnerText : dhRecbto + Resultado);
        #endregion
      }
      #endregion
    }
    #endregion
  }
}
