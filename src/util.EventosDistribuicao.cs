/*
 * Sends event XML documents and distribution queries to SOAP web services, presenting a client
 * certificate chosen by serial number, and stores what comes back. RecepcaoEvento and CCeRecepcao
 * both load an XML file from Path, send its root element, write the raw reply to a text file
 * chosen by a marker in it, and return the reply's inner XML. CCeRecepcao picks one of three
 * transports from configuration values. NFEDistribuicaoDFe unpacks the Base64 gzip documents in a
 * reply into files, and Descompacta unpacks a single length-prefixed Base64 gzip string. All three
 * senders read optional proxy settings from the current user's registry, and trace shows modal
 * message boxes that block each step until dismissed.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using Microsoft.Win32;
using System.Net;
using System.Runtime.CompilerServices;

namespace nfec
{
    public partial class util
    {
        #region RecepcaoEvento
        /// <summary>
        /// Builds a library request from configuration and sends the file's root element through
        /// nfec_API.NFeUtil.nfeRecepcaoEvento with the CCe schema.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public string RecepcaoEvento(string noSerieCert, string hostWS, string Path, bool trace)
		{

			// This trace box appears only when PATH_INIC holds a value other than its fallback.
			if (trace == true)
				if (ParametroConfig("PATH_INIC", "MEU") != "MEU")
					MessageBox.Show("Aviso Inicializando Carregando cCert API", "Certificado Pasta Inicia!", MessageBoxButtons.OK, MessageBoxIcon.Information);

			nfec_API.NFeUtil.NFeSoapRecepcaoEvento API = new nfec_API.NFeUtil.NFeSoapRecepcaoEvento();
			API.URL = hostWS;
			API.NumeroSerie = noSerieCert;
			API.CNPJ = ParametroConfig("CNPJ", "MEU");
			// TIPO_EMISSAO falls back to 1, the normal emission; ToInt32 throws on any value that is
			// not numeric.
			API.TipoEmissao = System.Convert.ToInt32(ParametroConfig("TIPO_EMISSAO", "1"));
			API.TipoLog = trace;
			API.UF = ParametroConfig("UF", "");

			// The same Certificado instance looks up the client certificate and is passed into the
			// library call.
			Certificado c = new Certificado();
			var proxy = new NFeRecepcaoEvento4.NFeRecepcaoEvento4();
			System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			proxy.Url = hostWS;
			proxy.ClientCertificates.Add(c.BuscaNroSerie(noSerieCert, false, trace));

			System.Xml.XmlDocument importXML = new System.Xml.XmlDocument();

            if (trace == true)
                MessageBox.Show("Abrindo o XML " + Path, "Path da NFe!", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Load throws on a missing file or malformed XML, so nothing is sent in that case.
            importXML.Load(Path);
			
			XmlNode resp = nfec_API.NFeUtil.nfeRecepcaoEvento(API, nfec_API.NFeUtil.SchemaEvento.CCe, importXML.DocumentElement, c);

            if (trace == true)
				MessageBox.Show("XML RET:" + resp.InnerXml, "Retorno da NFe!", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // The reply's inner XML picks the file: text containing feRetRecepcaoEvento goes to
            // nfe_recepcao_ret.txt, text containing NfeRecepcaoLoteResult goes to
            // nfe_recepcao_evento_ret.txt, and any other reply writes no file.
            if (resp.InnerXml.IndexOf("feRetRecepcaoEvento")>0)
            {
				StreamWriter SW;
				// The folder is PathNFe, or the program folder when unset, and each call
				// overwrites the previous file.
				SW = new StreamWriter(ParametroConfig("PathNFe", Application.StartupPath) + "\\nfe_recepcao_ret.txt");
				try
				{
					SW.WriteLine("<retorno>" + resp.InnerXml + "</retorno>");
				}
				finally {SW.Close();}
            } else
            if (resp.InnerXml.IndexOf("NfeRecepcaoLoteResult") > 0)
            {
				StreamWriter SW;
				SW = new StreamWriter(ParametroConfig("PathNFe", Application.StartupPath) + "\\nfe_recepcao_evento_ret.txt");
				try
				{
					SW.WriteLine("<retorno>" + resp.InnerXml + "</retorno>");
				}
				finally {SW.Close();}
            }

			// The reply is returned whether or not a file was written.
			return resp.InnerXml;
		}
		#endregion RecepcaoEvento

		#region CCeRecepcao
		/// <summary>
		/// Sends a correction event over one of three transports and then saves and returns the
		/// reply the same way RecepcaoEvento does.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string CCeRecepcao(string noSerieCert, string hostWS, string Path, bool trace)
		{
			Certificado c = new Certificado();
			System.Xml.XmlNode retorno;
			var NH_INIC = ParametroConfig("PATH_INIC", "API");

			// INIC_CERT equal to INSTALADO with PATH_INIC at API uses the generated service proxy;
			// INSTALADO with any other PATH_INIC uses the library helper; any other INIC_CERT uses
			// the older RecepcaoEvento service.
			if (ParametroConfig("INIC_CERT", "MEU") == "INSTALADO")
			{
				if (ParametroConfig("PATH_INIC", "API") == "API")
				{
					var proxy = new NFeRecepcaoEvento4.NFeRecepcaoEvento4();
					// This setting applies to the whole process, not only this proxy, and must be
					// made before the request is sent.
					System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
					proxy.Url = hostWS;
					RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\bravoVia\\dfeACBr");
					// A missing key or value reads as empty: no proxy.
					String proxy_url = "http://" + key?.GetValue("Servidor") + ":" + key?.GetValue("Porta");
					String proxy_user = System.Convert.ToString(key?.GetValue("Usuario"));
					String proxy_pass = System.Convert.ToString(key?.GetValue("Senha"));
					key?.Close();
					// A proxy is set only when a server and both a user and a password are
					// present; the single & evaluates every operand.
					if (!proxy_url.StartsWith("http://:") & proxy_user != string.Empty & proxy_pass != string.Empty)
					{
						// The password is shown as asterisks of the same length, never in clear.
						if (trace == true)
							MessageBox.Show("Aviso !! PROXY CONFIGURADO !!! Servidor: \n\n" + proxy_url + "\n Usuario:" + proxy_user + "\n Senha: " + new string('*', proxy_pass.Length), "Configurando Proxy nessa Estação", MessageBoxButtons.OK, MessageBoxIcon.Information);

						WebProxy myProxy = new WebProxy();
						Uri newUri = new Uri(proxy_url);
						NetworkCredential myCreden = new NetworkCredential(proxy_user, proxy_pass);
						myProxy.Address = newUri;
						myProxy.Credentials = myCreden;
						proxy.Proxy = myProxy;
					}

					proxy.ClientCertificates.Add(c.BuscaNroSerie(noSerieCert, false, trace));
					var importXML = new System.Xml.XmlDocument();

					if (trace == true)
						MessageBox.Show("Abrindo o XML " + Path, "Path da NFe!", MessageBoxButtons.OK, MessageBoxIcon.Information);

					importXML.Load(Path);

					// The root element is sent directly to the service's nfeRecepcaoEventoNF
					// operation.
					retorno = proxy.nfeRecepcaoEventoNF(importXML.DocumentElement);
				}
				else
				{
					var API = new nfec_API.NFeUtil.NFeSoapRecepcaoEvento();
					API.URL = hostWS;
					API.NumeroSerie = noSerieCert;
					API.CNPJ = ParametroConfig("CNPJ", "");
					API.TipoEmissao = System.Convert.ToInt32(ParametroConfig("TIPO_EMISSAO", "1"));
					API.TipoLog = trace;
					API.UF = ParametroConfig("UF", "");

					if (trace == true)
						MessageBox.Show("Abrindo o XML " + Path, "Path da NFe!", MessageBoxButtons.OK, MessageBoxIcon.Information);

					var importXML = new System.Xml.XmlDocument();
					importXML.Load(Path);

					retorno = nfec_API.NFeUtil.nfeRecepcaoEvento(API, nfec_API.NFeUtil.SchemaEvento.CCe, importXML.DocumentElement, c);
				}
			}
			else
			{
				// This service needs a header carrying the state code derived from UF by CodUFIBGE
				// and a fixed data version of 1.00.
				var proxy = new nfeRecepEvento.RecepcaoEvento();
				var cabec = new nfeRecepEvento.nfeCabecMsg();
				cabec.cUF = CodUFIBGE(ParametroConfig("UF", "")).ToString();
				cabec.versaoDados = "1.00";
				proxy.Url = hostWS;
				proxy.nfeCabecMsgValue = cabec;

				RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\bravoVia\\dfeACBr");
				var proxy_url = "http://" + key?.GetValue("Servidor") + ":" + key?.GetValue("Porta");
				var proxy_user = System.Convert.ToString(key?.GetValue("Usuario"));
				var proxy_pass = System.Convert.ToString(key?.GetValue("Senha"));
				key?.Close();

				// The same rule as above decides whether the registry proxy is used.
				if (!proxy_url.StartsWith("http://:") & proxy_user != string.Empty & proxy_pass != string.Empty)
				{

					if (trace == true)
						MessageBox.Show("Aviso !! PROXY CONFIGURADO !!! Servidor: \n\n" + proxy_url + "\n Usuario:" + proxy_user + "\n Senha: " + new string('*', proxy_pass.Length), "Configurando Proxy nessa Estação", MessageBoxButtons.OK, MessageBoxIcon.Information);


					WebProxy myProxy = new WebProxy();
					Uri newUri = new Uri(proxy_url);
					NetworkCredential myCreden = new NetworkCredential(proxy_user, proxy_pass);
					myProxy.Address = newUri;
					myProxy.Credentials = myCreden;
					proxy.Proxy = myProxy;
				}


				proxy.ClientCertificates.Add(c.BuscaNroSerie(noSerieCert, false, trace));

				var importXML = new System.Xml.XmlDocument();

				if (trace == true)
					System.Windows.Forms.MessageBox.Show("Abrindo o XML " + Path, "Path da NFe!", MessageBoxButtons.OK, MessageBoxIcon.Information);


				importXML.Load(Path);

				retorno = proxy.nfeRecepcaoEvento(importXML.DocumentElement);
			}

			// All three branches assign retorno, so the shared tail below can read it.
			if (trace == true)
				MessageBox.Show("XML RET:" + retorno.InnerXml, "Retorno da NFe!", MessageBoxButtons.OK, MessageBoxIcon.Information);

			if (retorno.InnerXml.IndexOf("feRetRecepcaoEvento") > 0)
			{
				StreamWriter SW;
				SW = new StreamWriter(ParametroConfig("PathNFe", Application.StartupPath) + "\\nfe_recepcao_ret.txt");
				try
				{
					SW.WriteLine("<retorno>" + retorno.InnerXml + "</retorno>");
				}
				finally
				{
					SW.Close();
				}
			} else if (retorno.InnerXml.IndexOf("NfeRecepcaoLoteResult") > 0)
			{
				StreamWriter SW;
				SW = new StreamWriter(ParametroConfig("PathNFe", Application.StartupPath) + "\\nfe_recepcao_evento_ret.txt");
				try
				{
					SW.WriteLine("<retorno>" + retorno.InnerXml + "</retorno>");
				}
				finally {	SW.Close();	}
			}

			// The inner XML is returned even when no marker matched and no file was written.
			return retorno.InnerXml;
		}
		#endregion CCeRecepcao

		#region Descompacta

		/// <summary>
		/// Decodes Base64 text whose first four bytes give the uncompressed length and whose
		/// remaining bytes are a gzip stream, and returns the result as UTF-8 text.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Descompacta(string compressedText) {


				byte[] Comprimido = Convert.FromBase64String(compressedText);

				using (MemoryStream TemporaryMemoryStream = new MemoryStream())
				{
					// BitConverter reads the machine's byte order; on little-endian machines the
					// bytes 0A 00 00 00 give a length of 10.
					int length = BitConverter.ToInt32(Comprimido, 0);
					TemporaryMemoryStream.Write(Comprimido, 4, Comprimido.Length - 4);

					byte[] buffer = new byte[length];
					// The stream must be rewound after writing, or GZipStream would start reading
					// at its end and find no data.
					TemporaryMemoryStream.Position = 0;
					using (var ZipArchive = new GZipStream(TemporaryMemoryStream, CompressionMode.Decompress))
					{
						// A single Read may return fewer bytes than asked for, so it reads until
						// the buffer is full or the data ends.
						int lidos = 0, n;
						while (lidos < buffer.Length && (n = ZipArchive.Read(buffer, lidos, buffer.Length - lidos)) > 0)
							lidos += n;
					}
					// If the gzip data ends before length bytes, the remaining buffer bytes stay
					// zero and come back as NUL characters.
					return System.Text.Encoding.UTF8.GetString(buffer);
				}
			
		}
		 #endregion Descompacta

		#region DistribuicaoDFe
		/// <summary>
		/// Sends a distribution query over SOAP 1.2 and, on status 138, unpacks each returned
		/// document into a file in the Recebidas folder, named by its chNFe key.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string NFEDistribuicaoDFe(string noSerieCert, string hostWS, string Path, bool trace)
		{


			// The key is opened for writing but only read; a missing key or PathNFe value reads as
			// empty, and the notes go to the program folder.
			RegistryKey appKey = Registry.CurrentUser.OpenSubKey("Software\\VB and VBA Program Settings\\acbrNFeMonitor\\Configuracoes", true);
			Certificado c = new Certificado();


			var proxy = new NFeDistribuicaoNFe.NFeDistribuicaoDFe();
			proxy.Url = hostWS;
			// Proxy settings come from the same registry key and follow the same rule as the event
			// senders.
			RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\bravoVia\\dfeACBr");
			var proxy_url = "http://" + key?.GetValue("Servidor") + ":" + key?.GetValue("Porta");
			var proxy_user = System.Convert.ToString(key?.GetValue("Usuario"));
			var proxy_pass = System.Convert.ToString(key?.GetValue("Senha"));
			key?.Close();

			if (!proxy_url.StartsWith("http://:") & proxy_user != string.Empty & proxy_pass != string.Empty)

			{

				if (trace == true)
				    MessageBox.Show("Aviso !! PROXY CONFIGURADO !!! Servidor: \n\n" + proxy_url + "\n Usuario:" + proxy_user + "\n Senha: " + new string('*', proxy_pass.Length), "Configurando Proxy nessa Estação", MessageBoxButtons.OK, MessageBoxIcon.Information);


				WebProxy myProxy = new WebProxy();
				Uri newUri = new Uri(proxy_url);
				NetworkCredential myCreden = new NetworkCredential(proxy_user, proxy_pass);
				myProxy.Address = newUri;
				myProxy.Credentials = myCreden;
				proxy.Proxy = myProxy;
			}


			proxy.ClientCertificates.Add(c.BuscaNroSerie(noSerieCert, false, trace));

			var importXML = new System.Xml.XmlDocument();

			if (trace == true)
				System.Windows.Forms.MessageBox.Show("Abrindo o XML " + Path, "Path da NFe!", MessageBoxButtons.OK, MessageBoxIcon.Information);

			importXML.Load(Path);
			// The protocol version is set before the call so the request goes out as SOAP 1.2.
			proxy.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
			var finalXML = proxy.nfeDistDFeInteresse(importXML.DocumentElement);

			// The reply's last child is treated as the document list, and docResult holds one
			// entry per child node.
			var listaDocumentos = finalXML.LastChild.ChildNodes;

			string[] docResult = new string[listaDocumentos.Count];

			if (trace == true)
				MessageBox.Show("XML RET:" + finalXML.InnerXml, "Retorno da NFe!", MessageBoxButtons.OK, MessageBoxIcon.Information);


			// Files are written only when cStat equals 138; any other status only reaches the
			// return value.
			String codigoRetorno = RetornaValorTag(finalXML.OuterXml, "cStat");
			if (codigoRetorno == "138")
			{

				for (int i = 0; i < listaDocumentos.Count; i++)
				{
					// ReadLine drops line breaks, so each decompressed document is stored as its
					// lines joined with no separators.
					byte[] zipBytes = Convert.FromBase64String(listaDocumentos.Item(i).InnerText);
					string strLinha = null;
					using (var reader = new StreamReader(new GZipStream(new MemoryStream(zipBytes), CompressionMode.Decompress), System.Text.Encoding.UTF8))
					{
						while ((strLinha = reader.ReadLine()) != null)
						{
							docResult[i] = docResult[i] + strLinha;
						}
					}

					string chaveNFe = RetornaValorTag(docResult[i], "chNFe");
					// A key with characters not allowed in file names skips that document, leaving
					// its docResult entry filled but unsaved.
					if (chaveNFe != null && chaveNFe.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
						continue;

					// With an empty or missing PathNFe the program folder is used, giving a path
					// of the form folder\Recebidas\key-procNFe.xml.
					string pathNFe = (System.Convert.ToString(appKey?.GetValue("PathNFe")) == "" ? System.Windows.Forms.Application.StartupPath : appKey.GetValue("PathNFe").ToString()) + "\\" + @"Recebidas\" + chaveNFe + "-procNFe.xml";
					// A document with a key already saved overwrites the earlier file.
					StreamWriter SW = new StreamWriter(pathNFe);
					SW.WriteLine(docResult[i]);
					SW.Close();

				}

			}

			// Returns cStat, xMotivo and maxNSU joined by " - ", for example "138 - text -
			// 000000000000123".
			return RetornaValorTag(finalXML.OuterXml, "cStat") + " - " + RetornaValorTag(finalXML.OuterXml, "xMotivo") + " - " + RetornaValorTag(finalXML.OuterXml, "maxNSU");
		}
		#endregion DistribuicaoDFe

	}
}
