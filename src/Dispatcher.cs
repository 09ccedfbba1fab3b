using System.Xml;

namespace nfec.NfeTransport
{
	/// <summary>
	/// Envia a consulta pelo cliente CadConsultaCadastro4 com os dados de NfeClient.ServiceClient.
	/// </summary>
	public static class Dispatcher
	{
		public enum Service
		{
			ConsultaCadastro
		}

		public static XmlNode Send(NfeClient.ServiceClient client, Service service, XmlNode dados, Certificado certificado)
		{
			CadConsultaCadastro4.CadConsultaCadastro4 ws = new CadConsultaCadastro4.CadConsultaCadastro4();
			ws.Url = client.url;
			ws.ClientCertificates.Add(certificado.BuscaNroSerie(client.certificateSerial, false, client.trace));
			XmlNode retorno = ws.consultaCadastro(dados);
			ws.Dispose();
			return retorno;
		}
	}
}
