/*
 * Sends an event through the NFeRecepcaoEvento4 client with the URL, certificate serial and log
 * flag from NFeSoapRecepcaoEvento, and returns the reply node.
 */
using System.Xml;

namespace nfec.nfec_API
{
	/// <summary>
	/// Envia o evento pelo cliente NFeRecepcaoEvento4 com os dados de NFeSoapRecepcaoEvento.
	/// </summary>
	public static class NFeUtil
	{
		/// <summary>
		/// Holds the settings for nfeRecepcaoEvento: URL sets the client address, and NumeroSerie
		/// and TipoLog are passed to Certificado.BuscaNroSerie as its first and third arguments.
		/// </summary>
		public class NFeSoapRecepcaoEvento
		{
			public string URL { get; set; }
			public string NumeroSerie { get; set; }
			public string CNPJ { get; set; }
			public int TipoEmissao { get; set; }
			public bool TipoLog { get; set; }
			public string UF { get; set; }
		}

		public enum SchemaEvento
		{
			CCe
		}

		public static XmlNode nfeRecepcaoEvento(NFeSoapRecepcaoEvento api, SchemaEvento schema, XmlNode xml, Certificado cert)
		{
			NFeRecepcaoEvento4.NFeRecepcaoEvento4 ws = new NFeRecepcaoEvento4.NFeRecepcaoEvento4();
			ws.Url = api.URL;
			ws.ClientCertificates.Add(cert.BuscaNroSerie(api.NumeroSerie, false, api.TipoLog));
			XmlNode retorno = ws.nfeRecepcaoEventoNF(xml);
			ws.Dispose();
			return retorno;
		}
	}
}
