/*
 * Holds the settings that ServicoNFeExecutor.Executar reads: url becomes the client URL, and
 * numeroSerie and trace are passed to Certificado.BuscaNroSerie.
 */
namespace nfec
{
    /// <summary>
    /// Dados do serviço usados por ServicoNFeExecutor.
    /// </summary>
    public class ServicoNFe
    {
        /// <summary>
        /// These fields are internal, so callers in other assemblies fill them only through the
        /// Definir methods.
        /// </summary>
        internal string url;
        internal string numeroSerie;
        internal string versao;
        internal bool trace;

        public int TipoEmissao { get; set; }
        public string UF { get; set; }

        public void DefinirUrl(string url) { this.url = url; }
        public void DefinirNumeroSerie(string numeroSerie) { this.numeroSerie = numeroSerie; }
        public void DefinirVersao(string versao) { this.versao = versao; }
        public void DefinirTrace(bool trace) { this.trace = trace; }
    }
}
