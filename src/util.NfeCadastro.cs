/*
 * Sends a registration query for a document number to a tax web service and returns the raw XML
 * reply as text. Registry values choose the path. By default the request goes through
 * NfeClient.ServiceClient and NfeTransport.Dispatcher. Otherwise a URL is picked from a per-UF
 * table and one of three generated service proxies is called, each with optional proxy credentials
 * and a client certificate. Each path builds the same request XML from UF and the cleaned document
 * number, and when trace is true it shows modal message boxes before and after the call.
 */
using System;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using nfec;

namespace nfec
{
	public partial class util
	{
		/// <summary>
		/// NoInlining keeps the JIT from inlining this method into its callers, so it always runs
		/// as its own stack frame.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string NfeCadastro(string UF, string cnpj, string noSerieCert, bool trace)
		{
			// One Certificado instance serves every path. It is handed to the dispatcher in the
			// default path and asked for a certificate by serial number in the others.
			Certificado certificado = new Certificado();
			// The key is opened writable and is shared by every branch below. Each branch that
			// returns closes it itself, including the early return for an unknown UF.
			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(StringTable.Strings.Get(74), true);
			// Every branch that reaches the final return overwrites this initial value with the
			// reply's InnerXml.
			string retorno = StringTable.Strings.Get(90062);
			string url = string.Empty;
			XmlNode xmlNode;
			int tipoEmissao;
			try
			{
				// The value is converted with Convert.ToInt32. If it is missing (null ToString) or
				// not an integer, the catch falls back to 0.
				tipoEmissao = Convert.ToInt32(registryKey.GetValue(StringTable.Strings.Get(82384)).ToString());
			}
			catch
			{
				tipoEmissao = 0;
			}
			// The default string also decides the branch below. When the registry value is
			// missing, modoEnvio keeps this default and the dispatcher path is taken.
			string modoEnvio = StringTable.Strings.Get(8000);
			if (registryKey.GetValue(StringTable.Strings.Get(7812)) != null)
			{
				modoEnvio = registryKey.GetValue(StringTable.Strings.Get(7812)).ToString().Trim();
			}

			string versaoLayout = string.Empty;
			try
			{
				// An empty catch leaves versaoLayout empty when the value is missing. An empty
				// version then selects the older-layout branches further down.
				versaoLayout = registryKey.GetValue(StringTable.Strings.Get(7426)).ToString().Trim();
			}
			catch
			{
			}
			// Only this path skips the per-UF URL table, so the unknown-UF check at the end of the
			// table never applies here.
			if (modoEnvio == StringTable.Strings.Get(8000))
			{
				// The client is set up in full before Send: URL, certificate serial, an
				// environment value read from the registry (no null guard), emission type, trace
				// flag and UF.
				NfeClient.ServiceClient client = new NfeClient.ServiceClient();
				client.SetUrl(url);
				client.SetCertificateSerial(noSerieCert);
				client.SetEnvironment(registryKey.GetValue(StringTable.Strings.Get(220)).ToString().Trim());
				client.TipoEmissao = tipoEmissao;
				client.SetTrace(trace);
				client.UF = UF;
				// The request is built by concatenation: opening text, UF, a middle fragment, the
				// wrapped document number, then a closing fragment. LimpaTexto is applied before
				// any length test, so the test counts its result, not the raw input.
				string xmlEnvio = StringTable.Strings.Get(90080);
				xmlEnvio = xmlEnvio + UF + StringTable.Strings.Get(22736);
				// The wrapper depends on the length of LimpaTexto(cnpj). A 14-character result is
				// longer than 12 and takes the 13562/13578 pair. An 11-character result takes the
				// 18214/18228 pair.
				xmlEnvio += ((LimpaTexto(cnpj).Length > 12) ? StringTable.Strings.Get(13562) + LimpaTexto(cnpj) + StringTable.Strings.Get(13578) : (StringTable.Strings.Get(18214) + LimpaTexto(cnpj) + StringTable.Strings.Get(18228)));
				xmlEnvio += StringTable.Strings.Get(90364);
				XmlDocument xmlDocument = new XmlDocument();
				// LoadXml throws XmlException if the concatenated text is not well-formed, before
				// anything is sent.
				xmlDocument.LoadXml(xmlEnvio);
				if (trace)
				{
					// Only the inner content of the root element is shown, not the root tag
					// itself.
					MessageBox.Show(xmlDocument.DocumentElement.InnerXml, StringTable.Strings.Get(90408));
				}
				// Only DocumentElement is sent, not the whole XmlDocument.
				xmlNode = NfeTransport.Dispatcher.Send(client, NfeTransport.Dispatcher.Service.ConsultaCadastro, xmlDocument.DocumentElement, certificado);
				if (trace)
				{
					MessageBox.Show(xmlNode.InnerXml, StringTable.Strings.Get(90464));
				}
				
				// The caller gets the reply's inner XML, without the reply node's own tag.
				retorno = xmlNode.InnerXml;
				registryKey.Close();
			}
			else
			{
				// Both layout tables below map each UF to the same URL entry. Two UF values, 54744
				// and 54728, share URL 92048, so more states than endpoints are covered.
				if (versaoLayout == StringTable.Strings.Get(27304))
				{
					if (UF == StringTable.Strings.Get(55226))
					{
						url = StringTable.Strings.Get(90524);
					}
					else if (UF == StringTable.Strings.Get(55234))
					{
						url = StringTable.Strings.Get(90670);
					}
					else if (UF == StringTable.Strings.Get(54784))
					{
						url = StringTable.Strings.Get(90808);
					}
					else if (UF == StringTable.Strings.Get(55282))
					{
						url = StringTable.Strings.Get(90928);
					}
					else if (UF == StringTable.Strings.Get(54768))
					{
						url = StringTable.Strings.Get(91070);
					}
					else if (UF == StringTable.Strings.Get(55242))
					{
						url = StringTable.Strings.Get(91226);
					}
					else if (UF == StringTable.Strings.Get(54720))
					{
						url = StringTable.Strings.Get(91368);
					}
					else if (UF == StringTable.Strings.Get(55266))
					{
						url = StringTable.Strings.Get(91500);
					}
					else if (UF == StringTable.Strings.Get(55258))
					{
						url = StringTable.Strings.Get(91646);
					}
					else if (UF == StringTable.Strings.Get(55218))
					{
						url = StringTable.Strings.Get(91788);
					}
					else if (UF == StringTable.Strings.Get(55298))
					{
						url = StringTable.Strings.Get(91926);
					}
					else if (UF == StringTable.Strings.Get(54744))
					{
						url = StringTable.Strings.Get(92048);
					}
					else if (UF == StringTable.Strings.Get(54728))
					{
						url = StringTable.Strings.Get(92048);
					}
				}
				else
				{
					// A UF matching none of these comparisons leaves url empty, which triggers the
					// early return below.
					if (UF == StringTable.Strings.Get(55226))
					{
						url = StringTable.Strings.Get(90524);
					}
					else if (UF == StringTable.Strings.Get(55234))
					{
						url = StringTable.Strings.Get(90670);
					}
					else if (UF == StringTable.Strings.Get(54784))
					{
						url = StringTable.Strings.Get(90808);
					}
					else if (UF == StringTable.Strings.Get(55282))
					{
						url = StringTable.Strings.Get(90928);
					}
					else if (UF == StringTable.Strings.Get(54768))
					{
						url = StringTable.Strings.Get(91070);
					}
					else if (UF == StringTable.Strings.Get(55242))
					{
						url = StringTable.Strings.Get(91226);
					}
					else if (UF == StringTable.Strings.Get(54720))
					{
						url = StringTable.Strings.Get(91368);
					}
					else if (UF == StringTable.Strings.Get(55266))
					{
						url = StringTable.Strings.Get(91500);
					}
					else if (UF == StringTable.Strings.Get(55258))
					{
						url = StringTable.Strings.Get(91646);
					}
					else if (UF == StringTable.Strings.Get(55218))
					{
						url = StringTable.Strings.Get(91788);
					}
					else if (UF == StringTable.Strings.Get(55298))
					{
						url = StringTable.Strings.Get(91926);
					}
					else if (UF == StringTable.Strings.Get(54744))
					{
						url = StringTable.Strings.Get(92048);
					}
					else if (UF == StringTable.Strings.Get(54728))
					{
						url = StringTable.Strings.Get(92048);
					}
				}
				// An unmatched UF ends the method here without any network call. It returns a
				// message with the UF appended instead of reply XML.
				if (url == string.Empty)
				{
					registryKey.Close();
					return StringTable.Strings.Get(92202) + UF;
				}
				// Only this branch uses the newer CadConsultaCadastro4 proxy. It sends no
				// nfeCabecMsg header, unlike the two branches after it.
				if (versaoLayout == StringTable.Strings.Get(27304))
				{
					nfec.CadConsultaCadastro4.CadConsultaCadastro4 cadConsultaCadastro = new nfec.CadConsultaCadastro4.CadConsultaCadastro4();
					// ServicePointManager.SecurityProtocol is process-wide. Setting it here also
					// changes the protocol for later HttpWebRequest-based calls in the same
					// process.
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
					cadConsultaCadastro.Url = url;
					RegistryKey proxyKey = Registry.CurrentUser.OpenSubKey(StringTable.Strings.Get(49726));
					// The address is prefix + host + separator + port. With host "h" and port
					// "8080" it becomes prefix h separator 8080. An empty host makes it start with
					// prefix + separator, which the check below uses to spot a missing host.
					string proxyAddress = StringTable.Strings.Get(49748) + proxyKey.GetValue(StringTable.Strings.Get(49766)).ToString() + StringTable.Strings.Get(49778) + proxyKey.GetValue(StringTable.Strings.Get(11042)).ToString();
					string proxyUser = proxyKey.GetValue(StringTable.Strings.Get(49784)).ToString();
					string proxyPassword = proxyKey.GetValue(StringTable.Strings.Get(49802)).ToString();
					proxyKey.Close();
					// The proxy is set only when host, user and password are all non-empty.
					// Otherwise the service object keeps its default proxy settings.
					if (!proxyAddress.StartsWith(StringTable.Strings.Get(49748) + StringTable.Strings.Get(49778)) && proxyUser != string.Empty && proxyPassword != string.Empty)
					{
						if (trace)
						{
							// The password is never displayed; it is replaced by as many '*' as it
							// has characters, so a 6-character password shows as ******.
							MessageBox.Show(StringTable.Strings.Get(49816) + proxyAddress + StringTable.Strings.Get(49830) + proxyUser + StringTable.Strings.Get(49856) + new string('*', proxyPassword.Length), StringTable.Strings.Get(49878), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						WebProxy webProxy = new WebProxy();
						// new Uri throws UriFormatException if the host and port values do not
						// form a valid absolute URI.
						Uri address = new Uri(proxyAddress);
						NetworkCredential networkCredential = new NetworkCredential(proxyUser, proxyPassword);
						webProxy.Address = address;
						webProxy.Credentials = networkCredential;
						cadConsultaCadastro.Proxy = webProxy;
					}
					// BuscaNroSerie looks up the certificate by serial number. Its result is
					// attached to the proxy for the TLS client-certificate handshake.
					cadConsultaCadastro.ClientCertificates.Add(certificado.BuscaNroSerie(noSerieCert, false, trace));
					string xmlEnvio = StringTable.Strings.Get(90080);
					xmlEnvio = xmlEnvio + UF + StringTable.Strings.Get(22736);
					xmlEnvio += ((LimpaTexto(cnpj).Length > 12) ? StringTable.Strings.Get(13562) + LimpaTexto(cnpj) + StringTable.Strings.Get(13578) : (StringTable.Strings.Get(18214) + LimpaTexto(cnpj) + StringTable.Strings.Get(18228)));
					xmlEnvio += StringTable.Strings.Get(90364);
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(xmlEnvio);
					if (trace)
					{
						MessageBox.Show(StringTable.Strings.Get(92292) + cadConsultaCadastro.Url + StringTable.Strings.Get(13188) + xmlDocument.DocumentElement.InnerXml, StringTable.Strings.Get(92306));
					}
					// The call blocks until the service answers or the proxy's timeout expires.
					// SOAP faults and network errors propagate to the caller, and the keys are not
					// closed on those paths.
					xmlNode = cadConsultaCadastro.consultaCadastro(xmlDocument.DocumentElement);
					if (trace)
					{
						MessageBox.Show(StringTable.Strings.Get(92292) + cadConsultaCadastro.Url + StringTable.Strings.Get(13188) + xmlNode.InnerXml, StringTable.Strings.Get(92364));
					}
					retorno = xmlNode.InnerXml;
					// Disposing the service proxy frees it once its reply has been copied into
					// retorno.
					cadConsultaCadastro.Dispose();
					registryKey.Close();
					if (trace)
					{
						MessageBox.Show(retorno, StringTable.Strings.Get(92436));
					}
				}
				else if (UF == StringTable.Strings.Get(55234))
				{
					// This branch is used for one specific UF (55234) under the older layout. It
					// uses a separate generated proxy type with its own nfeCabecMsg class, but
					// otherwise follows the same steps as the generic branch.
					NFeCadastroCE.CadConsultaCadastro2 cadConsultaCadastro = new NFeCadastroCE.CadConsultaCadastro2();
					NFeCadastroCE.nfeCabecMsg nfeCabecMsg = new NFeCadastroCE.nfeCabecMsg();
					// The header carries the numeric state code from CodUFIBGE(UF) and the version
					// string 77178, which is shared by both older-layout branches.
					nfeCabecMsg.cUF = CodUFIBGE(UF).ToString();
					nfeCabecMsg.versaoDados = StringTable.Strings.Get(77178);
					cadConsultaCadastro.nfeCabecMsgValue = nfeCabecMsg;
					cadConsultaCadastro.Url = url;
					RegistryKey proxyKey = Registry.CurrentUser.OpenSubKey(StringTable.Strings.Get(49726));
					string proxyAddress = StringTable.Strings.Get(49748) + proxyKey.GetValue(StringTable.Strings.Get(49766)).ToString() + StringTable.Strings.Get(49778) + proxyKey.GetValue(StringTable.Strings.Get(11042)).ToString();
					string proxyUser = proxyKey.GetValue(StringTable.Strings.Get(49784)).ToString();
					string proxyPassword = proxyKey.GetValue(StringTable.Strings.Get(49802)).ToString();
					proxyKey.Close();
					if (!proxyAddress.StartsWith(StringTable.Strings.Get(49748) + StringTable.Strings.Get(49778)) && proxyUser != string.Empty && proxyPassword != string.Empty)
					{
						if (trace)
						{
							MessageBox.Show(StringTable.Strings.Get(49816) + proxyAddress + StringTable.Strings.Get(49830) + proxyUser + StringTable.Strings.Get(49856) + new string('*', proxyPassword.Length), StringTable.Strings.Get(49878), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						WebProxy webProxy = new WebProxy();
						Uri address = new Uri(proxyAddress);
						NetworkCredential networkCredential = new NetworkCredential(proxyUser, proxyPassword);
						webProxy.Address = address;
						webProxy.Credentials = networkCredential;
						cadConsultaCadastro.Proxy = webProxy;
					}
					cadConsultaCadastro.ClientCertificates.Add(certificado.BuscaNroSerie(noSerieCert, false, trace));
					string xmlEnvio = StringTable.Strings.Get(90080);
					xmlEnvio = xmlEnvio + UF + StringTable.Strings.Get(22736);
					xmlEnvio += ((LimpaTexto(cnpj).Length > 12) ? StringTable.Strings.Get(13562) + LimpaTexto(cnpj) + StringTable.Strings.Get(13578) : (StringTable.Strings.Get(18214) + LimpaTexto(cnpj) + StringTable.Strings.Get(18228)));
					xmlEnvio += StringTable.Strings.Get(90364);
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(xmlEnvio);
					if (trace)
					{
						MessageBox.Show(StringTable.Strings.Get(92292) + cadConsultaCadastro.Url + StringTable.Strings.Get(13188) + xmlDocument.DocumentElement.InnerXml, StringTable.Strings.Get(92306));
					}
					// Unlike the other two service branches, no trace box shows the reply here.
					// Only the final retorno box below appears.
					xmlNode = cadConsultaCadastro.consultaCadastro2(xmlDocument.DocumentElement);
					retorno = xmlNode.InnerXml;
					cadConsultaCadastro.Dispose();
					registryKey.Close();
					if (trace)
					{
						MessageBox.Show(retorno, StringTable.Strings.Get(92436));
					}
				}
				else
				{
					// Any UF not handled above that still matched a URL uses this generic
					// older-layout proxy, configured the same way as the branch before it.
					NFeCadastro2.CadConsultaCadastro2 cadConsultaCadastro = new NFeCadastro2.CadConsultaCadastro2();
					NFeCadastro2.nfeCabecMsg nfeCabecMsg = new NFeCadastro2.nfeCabecMsg();
					nfeCabecMsg.cUF = CodUFIBGE(UF).ToString();
					nfeCabecMsg.versaoDados = StringTable.Strings.Get(77178);
					cadConsultaCadastro.nfeCabecMsgValue = nfeCabecMsg;
					cadConsultaCadastro.Url = url;
					RegistryKey proxyKey = Registry.CurrentUser.OpenSubKey(StringTable.Strings.Get(49726));
					string proxyAddress = StringTable.Strings.Get(49748) + proxyKey.GetValue(StringTable.Strings.Get(49766)).ToString() + StringTable.Strings.Get(49778) + proxyKey.GetValue(StringTable.Strings.Get(11042)).ToString();
					string proxyUser = proxyKey.GetValue(StringTable.Strings.Get(49784)).ToString();
					string proxyPassword = proxyKey.GetValue(StringTable.Strings.Get(49802)).ToString();
					proxyKey.Close();
					if (!proxyAddress.StartsWith(StringTable.Strings.Get(49748) + StringTable.Strings.Get(49778)) && proxyUser != string.Empty && proxyPassword != string.Empty)
					{
						if (trace)
						{
							MessageBox.Show(StringTable.Strings.Get(49816) + proxyAddress + StringTable.Strings.Get(49830) + proxyUser + StringTable.Strings.Get(49856) + new string('*', proxyPassword.Length), StringTable.Strings.Get(49878), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						WebProxy webProxy = new WebProxy();
						Uri address = new Uri(proxyAddress);
						NetworkCredential networkCredential = new NetworkCredential(proxyUser, proxyPassword);
						webProxy.Address = address;
						webProxy.Credentials = networkCredential;
						cadConsultaCadastro.Proxy = webProxy;
					}
					cadConsultaCadastro.ClientCertificates.Add(certificado.BuscaNroSerie(noSerieCert, false, trace));
					string xmlEnvio = StringTable.Strings.Get(90080);
					xmlEnvio = xmlEnvio + UF + StringTable.Strings.Get(22736);
					xmlEnvio += ((LimpaTexto(cnpj).Length > 12) ? StringTable.Strings.Get(13562) + LimpaTexto(cnpj) + StringTable.Strings.Get(13578) : (StringTable.Strings.Get(18214) + LimpaTexto(cnpj) + StringTable.Strings.Get(18228)));
					xmlEnvio += StringTable.Strings.Get(90364);
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(xmlEnvio);
					if (trace)
					{
						MessageBox.Show(StringTable.Strings.Get(92292) + cadConsultaCadastro.Url + StringTable.Strings.Get(13188) + xmlDocument.DocumentElement.InnerXml, StringTable.Strings.Get(92306));
					}
					// consultaCadastro2 takes the header set on nfeCabecMsgValue above, so the
					// header must be assigned before this call.
					xmlNode = cadConsultaCadastro.consultaCadastro2(xmlDocument.DocumentElement);
					if (trace)
					{
						MessageBox.Show(StringTable.Strings.Get(92292) + cadConsultaCadastro.Url + StringTable.Strings.Get(13188) + xmlNode.InnerXml, StringTable.Strings.Get(92364));
					}
					retorno = xmlNode.InnerXml;
					cadConsultaCadastro.Dispose();
					registryKey.Close();
					if (trace)
					{
						MessageBox.Show(retorno, StringTable.Strings.Get(92436));
					}
				}
			}
			// The value is the reply's inner XML from whichever service path ran.
			return retorno;
		}
	}
}
