/*
 * Sends an event through the NFeRecepcaoEvento4 client with the URL, certificate serial and trace
 * from ServicoNFe, and returns the service's reply node.
 */
using System.Xml;

namespace nfec
{
    public enum TipoServicoNFe
    {
        RecepcaoEvento
    }

    /// <summary>
    /// Envia o evento pelo cliente NFeRecepcaoEvento4 com os dados de ServicoNFe.
    /// </summary>
    public static class ServicoNFeExecutor
    {
        public static XmlNode Executar(ServicoNFe servico, TipoServicoNFe tipo, XmlNode dados, Certificado certificado)
        {
            NFeRecepcaoEvento4.NFeRecepcaoEvento4 ws = new NFeRecepcaoEvento4.NFeRecepcaoEvento4();
            ws.Url = servico.url;
            // The certificate must be added before nfeRecepcaoEventoNF runs so that the request
            // carries it.
            ws.ClientCertificates.Add(certificado.BuscaNroSerie(servico.numeroSerie, false, servico.trace));
            XmlNode retorno = ws.nfeRecepcaoEventoNF(dados);
            ws.Dispose();
            return retorno;
        }
    }
}
