/*
 * Holds the settings that ServicosUF.ServicoUF.Executar reads: url becomes the client URL, and
 * nroSerieCert and trace are passed to Certificado.BuscaNroSerie.
 */
namespace nfec.NfeInutilizacao4UF
{
    /// <summary>
    /// Dados do serviço usados por ServicosUF.ServicoUF.
    /// </summary>
    public class ConfigWS
    {
        /// <summary>
        /// These fields are internal, so code in other assemblies can set them only through the
        /// Definir methods.
        /// </summary>
        internal string url;
        internal string nroSerieCert;
        internal string ambiente;
        internal bool trace;

        public int TipoEmissao { get; set; }
        public string UF { get; set; }

        public void DefinirUrl(string url) { this.url = url; }
        public void DefinirNroSerieCert(string nroSerie) { nroSerieCert = nroSerie; }
        public void DefinirAmbiente(string ambiente) { this.ambiente = ambiente; }
        public void DefinirTrace(bool trace) { this.trace = trace; }
    }
}
