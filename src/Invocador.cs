/*
 * Sends a batch-result query through the NFeRetAutorizacao4 client, using the url, certificado
 * serial and trace held in ServicosNFe.WebServico, and returns the reply node.
 */
namespace nfec.InvocadorNFe {
  using System.Xml;

  /// <summary>
  /// Envia a consulta pelo cliente NFeRetAutorizacao4 com os dados de ServicosNFe.WebServico.
  /// </summary>
  public static class Invocador {
    public enum Servico {
      RetAutorizacao
    }

    public static XmlNode Invocar(ServicosNFe.WebServico servico, Servico tipo, XmlNode dados, Certificado certificado) {
      NFeRetAutorizacao4.NFeRetAutorizacao4 ws = new NFeRetAutorizacao4.NFeRetAutorizacao4();
      ws.Url = servico.url;
      ws.ClientCertificates.Add(certificado.BuscaNroSerie(servico.certificado, false, servico.trace));
      // The reply is stored before Dispose releases the client, and then it is returned.
      XmlNode retorno = ws.nfeRetAutorizacaoLote(dados);
      ws.Dispose();
      return retorno;
    }
  }
}
