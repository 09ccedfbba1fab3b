/*
 * Sends a batch through the NFeAutorizacao4 client. The URL comes from StrConn, and the client
 * certificate comes from Certificado.BuscaNroSerie called with NoSerie and Trace. The service's
 * reply node is returned as it arrives.
 */
using System.Xml;

namespace nfec.NFeAutorizacao40Dll
{
    public enum NFeServicos
    {
        NFeAutorizacao
    }

    /// <summary>
    /// Envia o lote pelo cliente NFeAutorizacao4 com o certificado de número de série NoSerie.
    /// </summary>
    public class CapicomDigSign
    {
        public string StrConn { get; set; }
        public string NoSerie { get; set; }
        public string IndSinqSinc { get; set; }
        public int TipoEmissao { get; set; }
        public bool Trace { get; set; }
        public string UF { get; set; }

        public XmlNode nfeAutorizacaoLoteXml(NFeServicos servico, XmlNode dados, Certificado cert)
        {
            NFeAutorizacao4.NFeAutorizacao4 ws = new NFeAutorizacao4.NFeAutorizacao4();
            ws.Url = StrConn;
            // The certificate is added before nfeAutorizacaoLote runs so that the request carries
            // it. The second argument is false and Trace is the third.
            ws.ClientCertificates.Add(cert.BuscaNroSerie(NoSerie, false, Trace));
            XmlNode retorno = ws.nfeAutorizacaoLote(dados);
            ws.Dispose();
            return retorno;
        }
    }
}
