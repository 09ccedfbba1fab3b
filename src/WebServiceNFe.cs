/*
 * Each call builds a new status-service client, points it at ws.url, adds the certificate that
 * certificado.BuscaNroSerie finds for ws.nroSerieCertificado, sends dados through
 * nfeStatusServicoNF, then disposes the client and returns the reply node.
 */
using System.Xml;

namespace nfec
{
  /// <summary>
  /// Envia a consulta pelo cliente NFeStatusServico4 com os dados de ParametrosWebService.
  /// </summary>
  public static class WebServiceNFe
  {
    public enum enConsultasNFeDest
    {
      StatusServico
    }

    public static XmlNode Consultar(ParametrosWebService ws, enConsultasNFeDest consulta, XmlNode dados, Certificado certificado)
    {
      NFeStatusServico4.NFeStatusServico4 cliente = new NFeStatusServico4.NFeStatusServico4();
      cliente.Url = ws.url;
      cliente.ClientCertificates.Add(certificado.BuscaNroSerie(ws.nroSerieCertificado, false, ws.trace));
      XmlNode retorno = cliente.nfeStatusServicoNF(dados);
      cliente.Dispose();
      return retorno;
    }
  }
}
