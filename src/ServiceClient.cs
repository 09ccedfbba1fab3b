/*
 * Holds the settings that NfeTransport.Dispatcher.Send reads: url becomes the client URL, and
 * certificateSerial and trace are passed to Certificado.BuscaNroSerie.
 */
namespace nfec.NfeClient
{
	/// <summary>
	/// Dados do serviço usados por NfeTransport.Dispatcher.
	/// </summary>
	public class ServiceClient
	{
		/// <summary>
		/// These fields are internal, so code in other assemblies fills them through the Set
		/// methods.
		/// </summary>
		internal string url;
		internal string certificateSerial;
		internal string environment;
		internal bool trace;

		public int TipoEmissao { get; set; }
		public string UF { get; set; }

		public void SetUrl(string url) { this.url = url; }
		public void SetCertificateSerial(string serial) { certificateSerial = serial; }
		public void SetEnvironment(string environment) { this.environment = environment; }
		public void SetTrace(bool trace) { this.trace = trace; }
	}
}
