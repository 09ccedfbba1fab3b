/*
 * Sends a protocol query through the NFeConsultaProtocolo4 client, taking the URL, certificate
 * serial and trace from NFeConsTag, and returns the service's reply node.
 */
using System.Xml;
using nfec;
using NFeAssincrono;

namespace NFeAssincronoFuncoes
{
  /// <summary>
  /// Envia a consulta pelo cliente NFeConsultaProtocolo4 com os dados de NFeConsTag.
  /// </summary>
  public static class NFeConsultaFuncoes
  {
    public enum EnumNfeServico
    {
      NFeConsultaProtocolo4
    }

    public static XmlNode NFeConsultaProtocolo4Func(NFeConsTag tag, EnumNfeServico servico, XmlNode dados, Certificado certificado)
    {
      // The type is written with its full name because using nfec imports only types, not nested
      // namespaces such as nfec.NFeConsultaProtocolo4.
      nfec.NFeConsultaProtocolo4.NFeConsultaProtocolo4 ws = new nfec.NFeConsultaProtocolo4.NFeConsultaProtocolo4();
      ws.Url = tag.hostWS;
      ws.ClientCertificates.Add(certificado.BuscaNroSerie(tag.numeroSerie, false, tag.trace));
      XmlNode retorno = ws.nfeConsultaNF(dados);
      ws.Dispose();
      return retorno;
    }
  }
}
