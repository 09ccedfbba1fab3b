/*
 * Holds the service URL, certificate serial, environment code and trace flag in internal fields,
 * which only code in this assembly can read. Each Set method assigns its argument as given, so
 * null or empty values are kept.
 */
namespace nfec.ServicosNFe {
  /// <summary>
  /// Dados do serviço usados por InvocadorNFe.Invocador.
  /// </summary>
  public class WebServico {
    internal string url;
    internal string certificado;
    internal string ambiente;
    internal bool trace;

    public int TipoEmissao { get; set; }
    public string UF { get; set; }

    public void SetUrl(string url) { this.url = url; }
    public void SetCertificado(string serial) { certificado = serial; }
    public void SetAmbiente(string tpAmb) { ambiente = tpAmb; }
    public void SetTrace(bool trace) { this.trace = trace; }
  }
}
