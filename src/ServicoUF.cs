/*
 * Sends an inutilização request through the NFeInutilizacao4 client, taking the URL, certificate
 * serial and trace from ConfigWS, and returns the reply node.
 */
using System.Xml;

namespace nfec.ServicosUF
{
    /// <summary>
    /// Envia a inutilização pelo cliente NFeInutilizacao4 com os dados de NfeInutilizacao4UF.ConfigWS.
    /// </summary>
    public static class ServicoUF
    {
        public enum TipoServico
        {
            Inutilizacao
        }

        public static XmlNode Executar(NfeInutilizacao4UF.ConfigWS config, TipoServico servico, XmlNode dados, Certificado certificado)
        {
            NFeInutilizacao4.NFeInutilizacao4 ws = new NFeInutilizacao4.NFeInutilizacao4();
            ws.Url = config.url;
            // The certificate is attached before nfeInutilizacaoNF runs so that the request
            // carries it. The reply is stored before Dispose releases the client.
            ws.ClientCertificates.Add(certificado.BuscaNroSerie(config.nroSerieCert, false, config.trace));
            XmlNode retorno = ws.nfeInutilizacaoNF(dados);
            ws.Dispose();
            return retorno;
        }
    }
}
