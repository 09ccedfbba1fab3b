/*
 * Asks a tax web service for the outcome of a submitted invoice batch, identified by the receipt
 * number nRec, and reduces the reply to a compact string. Settings come from one current-user
 * registry key. The emission mode string there picks one of three clients, and on the default path
 * a numeric emission type and state code can replace the endpoint passed in hostWS. Each path
 * builds the same consReciNFe request, attaches the certificate found by serial number and cleans
 * the reply into Retorno. A shared tail saves Retorno to a file named after its cStat, then
 * gathers each protocol's key and digest into the returned string.
 */
namespace nfec {
  using System;
  using System.Net;
  using System.IO;
  using System.Xml;
  using System.Security.Cryptography.X509Certificates;
  using Microsoft.Win32;
  using System.Windows.Forms;
  using System.Runtime.CompilerServices;

  public partial class util {
    /// <summary>
    /// tbAmb and nRec are pasted into the request XML as they are, with no escaping, so markup
    /// characters in them make LoadXml throw. With trace set, every stage opens a modal message
    /// box, and the call blocks until each box is closed. The result is cStat plus "0000" followed
    /// by key/digest pairs, or the reply's InnerText when no protocol is found.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string NfeRetAutorizacao(string tbAmb, string noSerieCert, string hostWS, string nRec, bool trace) {
      RegistryKey HKEY_CURRENT_USER_CONEXAO;
      Certificado objCertificado = new Certificado();
      string Retorno;
      XmlNode XmlReturn;
      // These defaults survive when a registry value is missing or not numeric, because the empty
      // catch blocks below swallow the conversion failure.
      int CodigoUF = 1;
      int TipoEmissao = 0;
      string tpEmis;

      // The key is held open for the whole method and read many times, and it is closed only just
      // before returning.
      HKEY_CURRENT_USER_CONEXAO = Registry.CurrentUser.OpenSubKey(@"Software\Evvinor\UniNFe\", true);
      try {
        CodigoUF = Convert.ToInt32(HKEY_CURRENT_USER_CONEXAO.GetValue("CodigoUF").ToString());
      } catch {
      }

      try {
        TipoEmissao = Convert.ToInt32(HKEY_CURRENT_USER_CONEXAO.GetValue("TipoEmissao").ToString());
      } catch {
      }


      // An empty mode, which is also what a missing value leaves, takes the last branch.
      tpEmis = "";
      try {
        tpEmis = HKEY_CURRENT_USER_CONEXAO.GetValue("TipoEmissaoNFe").ToString().Trim();
      } catch {
      }

      // The comparisons are exact and case-sensitive, so any other text, including a differently
      // accented spelling, falls through to the default client.
      if (tpEmis == "SVAN") {
        NFeRetAutorizacao3.NfeRetAutorizacao3 servico = new NFeRetAutorizacao3.NfeRetAutorizacao3();
        NFeRetAutorizacao3.nfeCabecMsg nfeCabecMsg = new NFeRetAutorizacao3.nfeCabecMsg();

        // The header's version comes from RetAutorizacao, and the same value is written below as
        // the request's versao attribute, so header and body always agree.
        nfeCabecMsg.cUF = CodUFIBGE(HKEY_CURRENT_USER_CONEXAO.GetValue("CodigoUF").ToString()).ToString();
        nfeCabecMsg.versaoDados = HKEY_CURRENT_USER_CONEXAO.GetValue("RetAutorizacao").ToString();
        servico.nfeCabecMsgValue = nfeCabecMsg;
        servico.Url = hostWS;

        /// Para funcionar com proxy, eh so configurar estas tres propriedades
        RegistryKey HKEY_CURRENT_USER_PROXY;

        string Address;
        string UserName;
        string Password;

        // Each of the four proxy values is converted with ToString, so all of them must exist
        // under this subkey.
        HKEY_CURRENT_USER_PROXY = Registry.CurrentUser.OpenSubKey(@"Software\Evvinor\UniNFe\Proxy");

        Address = @"http://" + HKEY_CURRENT_USER_PROXY.GetValue("Servidor").ToString() + ":" + HKEY_CURRENT_USER_PROXY.GetValue("Porta").ToString();
        UserName = HKEY_CURRENT_USER_PROXY.GetValue("Usuario").ToString();
        Password = HKEY_CURRENT_USER_PROXY.GetValue("Senha").ToString();

        HKEY_CURRENT_USER_PROXY.Close();

        if (Address != "" && UserName != "" && Password != "") {
          if (trace) MessageBox.Show("Proxy de acesso: " + Address + " Usuario: " + UserName + " Senha" + "****", "Informação sobre o proxy", MessageBoxButtons.OK, MessageBoxIcon.Information);
          WebProxy myProxy = new WebProxy();
          Uri newUri = new Uri(Address);
          myProxy.Address = newUri;
          myProxy.Credentials = new NetworkCredential(UserName, Password);
          servico.Proxy = myProxy;
        }
        // BuscaNroSerie looks up the certificate by noSerieCert, and the result is presented with
        // the web request.
        servico.ClientCertificates.Add(objCertificado.BuscaNroSerie(noSerieCert, false, trace));

        string sXml = "<consReciNFe versao=\"" + nfeCabecMsg.versaoDados + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\"><tpAmb>" + tbAmb + "</tpAmb><nRec>" + nRec + "</nRec></consReciNFe>";
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(sXml);
        if (trace) MessageBox.Show(xmlDoc.DocumentElement.InnerXml, "Ret retorno");
        XmlReturn = servico.nfeRetAutorizacao(xmlDoc.DocumentElement);
        // The reply's inner markup is used when present; if it is empty, the node's text is used
        // instead.
        Retorno = XmlReturn.InnerXml == "" ? XmlReturn.InnerText : XmlReturn.InnerXml;
        // Removes the XML declaration and the portal namespace declaration before RetornaValorTag
        // reads tags. The namespace is removed only where a space follows it, as when another
        // attribute comes after it.
        Retorno = Retorno.Replace(@"<?xml version=""1.0"" encoding=""utf-8""?>", "").Replace(@"xmlns=""http://www.portalfiscal.inf.br/nfe"" ", "");
        servico.Dispose();
        if (trace) MessageBox.Show(XmlReturn.InnerXml, "Ret retorno");

        // sTeste only feeds the trace box; the tail reads cStat again from Retorno.
        string sTeste = RetornaValorTag(Retorno, "cStat");
        if (trace) MessageBox.Show(sTeste, "cStat");

      } else if (tpEmis == "CONTINGÊNCIA SCAN") {
        // EmiteScan defaults to "N", and its value is read only after the null check. Only "S",
        // after trimming, selects the NFeRetAutorizacao4 client.
        string EmiteScanAtivado = "N";
        if (HKEY_CURRENT_USER_CONEXAO.GetValue("EmiteScan") != null) EmiteScanAtivado = HKEY_CURRENT_USER_CONEXAO.GetValue("EmiteScan").ToString().Trim();

        if (EmiteScanAtivado == "S") {
          // This client gets no header, so the version is read separately into versaoDados for the
          // request body.
          nfec.NFeRetAutorizacao4.NFeRetAutorizacao4 servico = new nfec.NFeRetAutorizacao4.NFeRetAutorizacao4();
          servico.Url = hostWS;

          /// Para funcionar com proxy, eh so configurar estas tres propriedades
          RegistryKey HKEY_CURRENT_USER_PROXY;

          string Address;
          string UserName;
          string Password;

          HKEY_CURRENT_USER_PROXY = Registry.CurrentUser.OpenSubKey(@"Software\Evvinor\UniNFe\Proxy");

          Address = @"http://" + HKEY_CURRENT_USER_PROXY.GetValue("Servidor").ToString() + ":" + HKEY_CURRENT_USER_PROXY.GetValue("Porta").ToString();
          UserName = HKEY_CURRENT_USER_PROXY.GetValue("Usuario").ToString();
          Password = HKEY_CURRENT_USER_PROXY.GetValue("Senha").ToString();

          HKEY_CURRENT_USER_PROXY.Close();

          if (Address != "" && UserName != "" && Password != "") {
            if (trace) MessageBox.Show("Proxy de acesso: " + Address + " Usuario: " + UserName + " Senha" + "****", "Informação sobre o proxy", MessageBoxButtons.OK, MessageBoxIcon.Information);
            WebProxy myProxy = new WebProxy();
            Uri newUri = new Uri(Address);
            myProxy.Address = newUri;
            myProxy.Credentials = new NetworkCredential(UserName, Password);
            servico.Proxy = myProxy;
          }

          string versaoDados;
          versaoDados = HKEY_CURRENT_USER_CONEXAO.GetValue("RetAutorizacao").ToString();

          servico.ClientCertificates.Add(objCertificado.BuscaNroSerie(noSerieCert, false, trace));

          string sXml = "<consReciNFe versao=\"" + versaoDados + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\"><tpAmb>" + tbAmb + "</tpAmb><nRec>" + nRec + "</nRec></consReciNFe>";
          XmlDocument xmlDoc = new XmlDocument();
          xmlDoc.LoadXml(sXml);
          if (trace) MessageBox.Show(xmlDoc.DocumentElement.InnerXml, "Ret retorno");
          XmlReturn = servico.nfeRetAutorizacaoLote(xmlDoc.DocumentElement);
          Retorno = XmlReturn.InnerXml == "" ? XmlReturn.InnerText : XmlReturn.InnerXml;
          Retorno = Retorno.Replace(@"<?xml version=""1.0"" encoding=""utf-8""?>", "").Replace(@"xmlns=""http://www.portalfiscal.inf.br/nfe"" ", "");
          servico.Dispose();
          if (trace) MessageBox.Show(XmlReturn.InnerXml, "Ret retorno");

          string sTeste = RetornaValorTag(Retorno, "cStat");
          if (trace) MessageBox.Show(sTeste, "cStat");
        } else {
          // The remaining scan case uses the generic WebServico. It receives URL, certificate
          // serial, environment, TipoEmissao, trace and UF, and Invocar sends the request with
          // objCertificado. No Dispose follows on this path.
          ServicosNFe.WebServico servico = new ServicosNFe.WebServico();
          servico.SetUrl(hostWS);
          servico.SetCertificado(noSerieCert);
          servico.SetAmbiente(tbAmb);
          servico.TipoEmissao = TipoEmissao;
          servico.SetTrace(trace);

          servico.UF = HKEY_CURRENT_USER_CONEXAO.GetValue("CodigoUF").ToString().Trim();

          string sXml = "<consReciNFe versao=\"" + HKEY_CURRENT_USER_CONEXAO.GetValue("RetAutorizacao").ToString().Trim() + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\"><tpAmb>" + tbAmb + "</tpAmb><nRec>" + nRec + "</nRec></consReciNFe>";

          XmlDocument xmlDoc = new XmlDocument();
          xmlDoc.LoadXml(sXml);
          if (trace) MessageBox.Show(xmlDoc.DocumentElement.InnerXml, "Ret retorno");
          XmlReturn = InvocadorNFe.Invocador.Invocar(servico, InvocadorNFe.Invocador.Servico.RetAutorizacao,
                    xmlDoc.DocumentElement, objCertificado);

          Retorno = XmlReturn.InnerXml == "" ? XmlReturn.InnerText : XmlReturn.InnerXml;
          Retorno = Retorno.Replace(@"<?xml version=""1.0"" encoding=""utf-8""?>", "").Replace(@"xmlns=""http://www.portalfiscal.inf.br/nfe"" ", "");
          if (trace) MessageBox.Show(XmlReturn.InnerXml, "Ret retorno");

          string sTeste = RetornaValorTag(Retorno, "cStat");
          if (trace) MessageBox.Show(sTeste, "cStat");
        }
      } else {
        // The default client takes the same header as the SVAN path but calls
        // nfeRetAutorizacaoLote rather than nfeRetAutorizacao.
        NFeRetAutorizacao.NfeRetAutorizacao servico = new nfec.NFeRetAutorizacao.NfeRetAutorizacao();
        NFeRetAutorizacao.nfeCabecMsg nfeCabecMsg = new NFeRetAutorizacao.nfeCabecMsg();

        nfeCabecMsg.cUF = CodUFIBGE(HKEY_CURRENT_USER_CONEXAO.GetValue("CodigoUF").ToString()).ToString();
        nfeCabecMsg.versaoDados = HKEY_CURRENT_USER_CONEXAO.GetValue("RetAutorizacao").ToString();

        // When hostWS holds "?wsdl", the endpoint is hostWS without it; the version stays the
        // RetAutorizacao set above, as on the other paths.
        if (hostWS.IndexOf("?wsdl") > 0) {
          hostWS = hostWS.Substring(0, hostWS.IndexOf("?wsdl"));
        }

        servico.nfeCabecMsgValue = nfeCabecMsg;

        // The endpoint is chosen in this order: TipoEmissao 6, then 7, then CodigoUF of 900 or
        // more, and hostWS only when none of these match. For example, TipoEmissao 0 with CodigoUF
        // 35 uses hostWS without its "?wsdl" suffix.
        if (TipoEmissao == 6) {
          // In each fixed case, registry TipoAmbiente equal to "1" picks the first URL and any
          // other value the second. This choice does not depend on the tbAmb argument.
          if (HKEY_CURRENT_USER_CONEXAO.GetValue("TipoAmbiente").ToString() == "1") servico.Url = "https://www.svc.fazenda.gov.br/NfeRetAutorizacao/NfeRetAutorizacao.asmx"; else servico.Url = @"https://homologacao.svc.fazenda.gov.br/NfeRetAutorizacao/NfeRetAutorizacao.asmx";
          if (trace) MessageBox.Show("Svrs do NfeRetAutorizacao", "Serviço", MessageBoxButtons.OK, MessageBoxIcon.Information);
        } else {
          if (TipoEmissao == 7) {
            if (HKEY_CURRENT_USER_CONEXAO.GetValue("TipoAmbiente").ToString() == "1") servico.Url = @"https://www.svrs.rs.gov.br/ws/NfeRetAutorizacao/NfeRetAutorizacao.asmx"; else servico.Url = @"https://homologacao.svrs.rs.gov.br/ws/NfeRetAutorizacao/NfeRetAutorizacao.asmx";
            if (trace) MessageBox.Show("Svcan do NfeRetAutorizacao", "Serviço", MessageBoxButtons.OK, MessageBoxIcon.Information);
          } else {
            // CodigoUF is the defaulted integer parsed above, so a missing value of 1 never
            // reaches this URL.
            if (CodigoUF >= 900) {
              if (HKEY_CURRENT_USER_CONEXAO.GetValue("TipoAmbiente").ToString() == "1") servico.Url = @"https://nfe.svrs.rs.gov.br/ws/NfeRetAutorizacao/NfeRetAutorizacao.asmx"; else servico.Url = @"https://homologacao.svrs.rs.gov.br/ws/NfeRetAutorizacao/NfeRetAutorizacao.asmx";
              if (trace) MessageBox.Show("By >= 900 Svrs do NfeRetAutorizacao by => " + "BY = " + CodigoUF.ToString(), "Serviço", MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else {
              servico.Url = hostWS;
            }
          }
        }

        servico.ClientCertificates.Add(objCertificado.BuscaNroSerie(noSerieCert, false, trace));

        string sXml = "<consReciNFe versao=\"" + nfeCabecMsg.versaoDados + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\"><tpAmb>" + tbAmb + "</tpAmb><nRec>" + nRec + "</nRec></consReciNFe>";
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(sXml);
        if (trace) MessageBox.Show(xmlDoc.DocumentElement.InnerXml, "Ret retorno");
        XmlReturn = servico.nfeRetAutorizacaoLote(xmlDoc.DocumentElement);
        Retorno = XmlReturn.InnerXml == "" ? XmlReturn.InnerText : XmlReturn.InnerXml;
        Retorno = Retorno.Replace(@"<?xml version=""1.0"" encoding=""utf-8""?>", "").Replace(@"xmlns=""http://www.portalfiscal.inf.br/nfe"" ", "");
        servico.Dispose();
        if (trace) MessageBox.Show(XmlReturn.InnerXml, "Ret retorno");

        string sTeste = RetornaValorTag(Retorno, "cStat");
        if (trace) MessageBox.Show(sTeste, "cStat");
      }

      StreamWriter streamW;
      // The file goes to PathNFe, or to the application folder when PathNFe is empty, and is named
      // after cStat with hyphens removed. StreamWriter overwrites an existing file, so replies
      // with the same cStat replace one another.
      streamW = new StreamWriter((HKEY_CURRENT_USER_CONEXAO.GetValue("PathNFe").ToString() == "" ? Application.StartupPath : HKEY_CURRENT_USER_CONEXAO.GetValue("PathNFe").ToString()) + @"\" + RetornaValorTag(Retorno, "cStat").Replace("-", "") + ".xml");
      // Retorno is written here before the protocol loop below shortens it.
      streamW.WriteLine(@"<!-- NF-e UniNFe emitido em " + HKEY_CURRENT_USER_CONEXAO.GetValue("RetAutorizacao").ToString() + @" Retorno do Web Service -->" + Retorno + "");
      streamW.Close();

      string sCancelar = "";
      // For example, a cStat of "104" becomes "1040000", while an empty cStat stays empty and adds
      // nothing to the result.
      string cStat = RetornaValorTag(Retorno, "cStat").Trim().Replace("-", "");
      if (cStat != "") cStat = cStat + "0000";

      // Each pass cuts the text just past the next "<protNFe" (10 characters on) and then takes
      // the first chNFe and digVal left, those of that protocol. The result repeats "key xx
      // digest xx" once per protocol. The loop uses "> 0", so it stops when no protocol is left,
      // and also if "<protNFe" is the very first character.
      while (Retorno.IndexOf(@"<protNFe") > 0) {
        Retorno = Retorno.Substring(Retorno.IndexOf(@"<protNFe") + 10, Retorno.Length - (Retorno.IndexOf(@"<protNFe") + 10));

        sCancelar = sCancelar + RetornaValorTag(Retorno, "chNFe") + "xx";
        sCancelar = sCancelar + RetornaValorTag(Retorno, "digVal") + "xx";
      }
      if (trace) MessageBox.Show(sCancelar, "sCancelar");
      // The same declaration and namespace removal is applied to the assembled pairs; both trace
      // boxes show the string before and after it.
      sCancelar = sCancelar.Replace(@"<?xml version=""1.0"" encoding=""utf-8""?>", "").Replace(@"xmlns=""http://www.portalfiscal.inf.br/nfe"" ", "");
      if (trace) MessageBox.Show(sCancelar, "sCancelar");
      HKEY_CURRENT_USER_CONEXAO.Close();

      // With cStat "104" and one protocol holding key K and digest D, the result is
      // "1040000KxxDxx". With no protocol, the raw InnerText of the reply is returned, not the
      // cleaned Retorno.
      return sCancelar == "" ? XmlReturn.InnerText : cStat + sCancelar;
    }
  }
}
