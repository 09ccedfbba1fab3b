/*
 * Holds the settings for WebServiceNFe: a URL, a certificate serial, the wsEscolha value and a
 * trace flag, each written through its Definir method.
 */
namespace nfec
{
  /// <summary>
  /// Dados do serviço usados por WebServiceNFe.
  /// </summary>
  public class ParametrosWebService
  {
    /// <summary>
    /// These fields are internal, so outside this assembly they are set only through the Definir
    /// methods.
    /// </summary>
    internal string url;
    internal string nroSerieCertificado;
    internal string wsEscolha;
    internal bool trace;

    public int TipoEmissao { get; set; }
    public string UF { get; set; }

    public void DefinirUrl(string url) { this.url = url; }
    public void DefinirNroSerieCertificado(string nroSerie) { nroSerieCertificado = nroSerie; }
    public void DefinirWSEscolha(string wsEscolha) { this.wsEscolha = wsEscolha; }
    public void DefinirTrace(bool trace) { this.trace = trace; }
  }
}
