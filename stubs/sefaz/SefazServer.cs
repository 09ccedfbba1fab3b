// Stand-in for the SEFAZ NF-e web services (transport): an HttpListener on 127.0.0.1 that takes the SOAP 1.2 / 1.1
// posts of the library's ASMX clients, hands the NF-e document to Servicos and wraps its answer in the result element
// the client of that operation expects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Sefaz
{
    public class SefazServer
    {
        const string Soap12 = "http://www.w3.org/2003/05/soap-envelope", Soap11 = "http://schemas.xmlsoap.org/soap/envelope/";

        // Operation by service namespace suffix, for posts without a SOAP action (only where the result name needs it).
        static readonly Dictionary<string, string> Ops = new Dictionary<string, string>
        {
            ["NfeAutorizacao"] = "nfeAutorizacaoLote", ["NfeAutorizacao3"] = "nfeAutorizacaoLote",
            ["NfeRetAutorizacao"] = "nfeRetAutorizacaoLote", ["NfeRetAutorizacao3"] = "nfeRetAutorizacao",
            ["NfeInutilizacao2"] = "nfeInutilizacaoNF2", ["NfeInutilizacao3"] = "nfeInutilizacaoNF", ["NfeInutilizacao"] = "nfeInutilizacaoNF",
            ["NfeCancelamento2"] = "nfeCancelamentoNF2", ["NfeConsulta2"] = "nfeConsultaNF2", ["NfeConsulta3"] = "nfeConsultaNF",
            ["NfeConsulta"] = "nfeConsultaNF", ["RecepcaoEvento"] = "nfeRecepcaoEvento", ["CadConsultaCadastro2"] = "consultaCadastro2",
            ["NfeStatusServico2"] = "nfeStatusServicoNF2", ["NfeStatusServico3"] = "nfeStatusServicoNF", ["NfeStatusServico"] = "nfeStatusServicoNF",
            ["NFeDistribuicaoDFe"] = "nfeDistDFeInteresse", ["NFeConsultaDest"] = "nfeConsultaNFDest", ["NfeDownloadNF"] = "nfeDownloadNF",
            ["NfeRecepcao2"] = "nfeRecepcaoLote2", ["SCERecepcaoRFB"] = "sceRecepcaoDPEC", ["SCEConsultaRFB"] = "sceConsultaDPEC",
        };

        HttpListener listener;
        readonly Servicos servicos = new Servicos();

        public int Port { get; private set; }
        public string Url => "http://127.0.0.1:" + Port + "/";

        public int Start(int port)
        {
            if (port == 0)
            {
                var tcp = new TcpListener(IPAddress.Loopback, 0);
                tcp.Start();
                port = ((IPEndPoint)tcp.LocalEndpoint).Port;
                tcp.Stop();
            }
            Port = port;
            listener = new HttpListener();
            // This stub serves only plain HTTP on the loopback address and asks for no client
            // certificate, unlike the SEFAZ endpoints, which require HTTPS with a client
            // certificate.
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
            return Port;
        }

        public void Stop()
        {
            listener.Close();
        }

        /// <summary>
        /// Requests are handled one at a time on this single thread. The loop ends when GetContext
        /// throws, for example after Stop closes the listener.
        /// </summary>
        void Loop()
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); } catch { return; }
                Handle(c);
            }
        }

        void Handle(HttpListenerContext c)
        {
            string ct = c.Request.ContentType ?? "";
            string env = ct.Contains("soap+xml") ? Soap12 : Soap11, body;
            int status = 200;
            try
            {
                string action = c.Request.Headers["SOAPAction"];
                if (string.IsNullOrEmpty(action)) action = Regex.Match(ct, "action=\"?([^\";]*)").Groups[1].Value;
                action = action.Trim('"');
                var req = new XmlDocument { PreserveWhitespace = true };
                req.Load(c.Request.InputStream);
                env = req.DocumentElement.NamespaceURI;
                var top = Elements(Elements(req.DocumentElement).First(e => e.LocalName == "Body")).First();
                int slash = action.LastIndexOf('/');
                string ns = slash > 0 ? action.Substring(0, slash) : top.NamespaceURI;
                bool wrapped = top.LocalName != "nfeDadosMsg"; // the two old services: strings inside <op>
                string op = wrapped ? top.LocalName : slash > 0 ? action.Substring(slash + 1)
                    : Ops.TryGetValue(ns.Substring(ns.LastIndexOf('/') + 1), out var o) ? o : "";
                string doc = servicos.Responder(op, XElement.Parse(Documento(top), LoadOptions.PreserveWhitespace)).ToString(SaveOptions.DisableFormatting);
                string res = ns.EndsWith("4") ? "nfeResultMsg" : op + "Result";
                body = wrapped
                    ? $"<{op}Response xmlns=\"{ns}\"><{op}Result>{SecurityElement.Escape(doc)}</{op}Result></{op}Response>"
                    : $"<{res} xmlns=\"{ns}\">{doc}</{res}>";
            }
            catch (Exception ex)
            {
                status = 500;
                string msg = SecurityElement.Escape(ex.Message);
                body = env == Soap12
                    ? $"<soap:Fault><soap:Code><soap:Value>soap:Receiver</soap:Value></soap:Code><soap:Reason><soap:Text xml:lang=\"pt\">{msg}</soap:Text></soap:Reason></soap:Fault>"
                    : $"<soap:Fault><faultcode>soap:Server</faultcode><faultstring>{msg}</faultstring></soap:Fault>";
            }
            byte[] bytes = Encoding.UTF8.GetBytes($"<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"{env}\"><soap:Body>{body}</soap:Body></soap:Envelope>");
            c.Response.StatusCode = status;
            c.Response.ContentType = (env == Soap12 ? "application/soap+xml" : "text/xml") + "; charset=utf-8";
            c.Response.ContentLength64 = bytes.Length;
            c.Response.OutputStream.Write(bytes, 0, bytes.Length);
            c.Response.Close();
        }

        // The NF-e document: the first descendant in the NF-e namespace (inside one or two nfeDadosMsg), else the first
        // other element, else the escaped text of nfeDadosMsg.
        static string Documento(XmlElement top)
        {
            var all = top.GetElementsByTagName("*").Cast<XmlElement>().ToList();
            var el = all.FirstOrDefault(e => e.NamespaceURI == Servicos.Nfe.NamespaceName)
                ?? all.FirstOrDefault(e => e.LocalName != "nfeDadosMsg" && e.LocalName != "nfeCabecMsg");
            if (el != null) return el.OuterXml;
            return (top.LocalName == "nfeDadosMsg" ? top : all.First(e => e.LocalName == "nfeDadosMsg")).InnerText;
        }

        static IEnumerable<XmlElement> Elements(XmlNode n) => n.ChildNodes.OfType<XmlElement>();
    }
}
