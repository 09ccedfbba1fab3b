/*
 * Holds the settings that NFeConsultaFuncoes.NFeConsultaProtocolo4Func reads: hostWS becomes the
 * client URL, and numeroSerie and trace are passed to Certificado.BuscaNroSerie.
 */
namespace NFeAssincrono
{
  /// <summary>
  /// Dados da consulta usados por NFeAssincronoFuncoes.NFeConsultaFuncoes.
  /// </summary>
  public class NFeConsTag
  {
    /// <summary>
    /// These fields are internal, so other assemblies can set them only through the Set methods.
    /// </summary>
    internal string hostWS;
    internal string numeroSerie;
    internal string tipoAmbiente;
    internal bool trace;

    public int TipoEmissao { get; set; }
    public string UF { get; set; }

    public void SetHostWS(string hostWS) { this.hostWS = hostWS; }
    public void SetNumeroSerie(string numeroSerie) { this.numeroSerie = numeroSerie; }
    public void SetTipoAmbiente(string tipoAmbiente) { this.tipoAmbiente = tipoAmbiente; }
    public void SetTrace(bool trace) { this.trace = trace; }
  }
}
