// Stand-in for the SEFAZ NF-e web services (service logic): answers each NF-e request document from its fields and from
// what was received before (authorised NF-e, lots, cancellations, DPEC registrations), checking signatures and keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Sefaz
{
    class Servicos
    {
        public static readonly XNamespace Nfe = "http://www.portalfiscal.inf.br/nfe";
        const string VerAplic = "SEFAZ-STUB-1.0";

        /// <summary>
        /// All received state lives in these in-memory collections. It starts empty and is lost
        /// when the process ends, unlike SEFAZ, whose base keeps every authorised NF-e.
        /// </summary>
        readonly List<XElement> notas = new List<XElement>();            // nfeProc of each authorised NF-e; NSU = index + 1
        readonly HashSet<string> canceladas = new HashSet<string>();
        readonly Dictionary<string, List<XElement>> lotes = new Dictionary<string, List<XElement>>(); // nRec -> protNFe
        readonly Dictionary<string, XElement> dpecs = new Dictionary<string, XElement>();              // nRegDPEC -> envDPEC
        long seq;

        public XElement Responder(string op, XElement d)
        {
            if (op == "sceRecepcaoDPEC") return Dpec(d);
            if (op == "sceConsultaDPEC") return ConsDpec(d);
            switch (d.Name.LocalName)
            {
                // The status answer in this stub is always 107, unlike SEFAZ, which can also
                // report the service as stopped.
                case "consStatServ": return Ret(d, "retConsStatServ", E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic), E("cStat", "107"),
                    E("xMotivo", "Serviço em Operação"), E("cUF", V(d, "cUF")), E("dhRecbto", Agora()), E("tMed", "1"));
                case "enviNFe": return Lote(d);
                case "consReciNFe": return ConsRec(d);
                case "consSitNFe": return ConsSit(d);
                case "inutNFe": return Inut(d);
                case "cancNFe": return Canc(d);
                case "envEvento": return Evento(d);
                case "ConsCad": return ConsCad(d);
                case "distDFeInt": return Dist(d);
                case "consNFeDest": return ConsDest(d);
                case "downloadNFe": return Download(d);
            }
            throw new InvalidOperationException("Documento não reconhecido: " + d.Name.LocalName);
        }

        XElement Lote(XElement d)
        {
            string cUF = V(d, "cUF");
            var prots = d.Elements(Nfe + "NFe").Select(Autoriza).ToList();
            if (V(d, "indSinc") == "1")
                return Ret(d, "retEnviNFe", E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic), E("cStat", "104"), E("xMotivo", "Lote processado"),
                    E("cUF", cUF), E("dhRecbto", Agora()), prots);
            // An asynchronous lot is already judged when it is received, so a later consReciNFe
            // gets 104 at once. SEFAZ may answer 105 while the lot is still processing.
            string nRec = Num(cUF);
            lotes[nRec] = prots;
            return Ret(d, "retEnviNFe", E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic), E("cStat", "103"), E("xMotivo", "Lote recebido com sucesso"),
                E("cUF", cUF), E("dhRecbto", Agora()), E("infRec", E("nRec", nRec), E("tMed", "1")));
        }

        // protNFe for one NF-e of a lot; an authorised NF-e is kept as nfeProc.
        XElement Autoriza(XElement nfe)
        {
            // Only the key check digit, the signature and duplicity are checked here. SEFAZ also
            // validates the schema and its business rules before authorising.
            var inf = nfe.Element(Nfe + "infNFe");
            string ch = ((string)inf?.Attribute("Id") ?? "").Replace("NFe", ""), nProt = null, cStat, xMotivo;
            if (!ChaveOk(ch)) { cStat = "502"; xMotivo = "Rejeição: Erro na Chave de Acesso - Campo Id não corresponde à concatenação dos campos correspondentes"; }
            else if (!Assinado(inf)) { cStat = "297"; xMotivo = "Rejeição: Assinatura difere do calculado"; }
            else if (Nota(ch) != null) { cStat = "204"; xMotivo = "Rejeição: Duplicidade de NF-e"; }
            else { cStat = "100"; xMotivo = "Autorizado o uso da NF-e"; nProt = Num(ch.Substring(0, 2)); }
            var prot = new XElement(Nfe + "protNFe", new XAttribute("versao", (string)nfe.Parent?.Attribute("versao") ?? "4.00"),
                new XElement(Nfe + "infProt", nProt == null ? null : new XAttribute("Id", "ID" + nProt), E("tpAmb", V(nfe, "tpAmb")), E("verAplic", VerAplic),
                    E("chNFe", ch), E("dhRecbto", Agora()), nProt == null ? null : E("nProt", nProt), nProt == null ? null : E("digVal", V(nfe, "DigestValue")),
                    E("cStat", cStat), E("xMotivo", xMotivo)));
            if (nProt != null) notas.Add(new XElement(Nfe + "nfeProc", new XAttribute("versao", prot.Attribute("versao").Value), new XElement(nfe), new XElement(prot)));
            return prot;
        }

        XElement ConsRec(XElement d)
        {
            string nRec = V(d, "nRec");
            bool ok = lotes.TryGetValue(nRec, out var prots);
            return Ret(d, "retConsReciNFe", E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic), E("nRec", nRec), E("cStat", ok ? "104" : "106"),
                E("xMotivo", ok ? "Lote processado" : "Rejeição: Lote não localizado"), E("cUF", nRec.Length > 2 ? nRec.Substring(0, 2) : ""), E("dhRecbto", Agora()), prots);
        }

        XElement ConsSit(XElement d)
        {
            string ch = V(d, "chNFe");
            var proc = Nota(ch);
            string cStat = proc == null ? "217" : canceladas.Contains(ch) ? "101" : "100";
            return Ret(d, "retConsSitNFe", E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic), E("cStat", cStat),
                E("xMotivo", cStat == "217" ? "Rejeição: NF-e não consta na base de dados da SEFAZ" : cStat == "101" ? "Cancelamento de NF-e homologado" : "Autorizado o uso da NF-e"),
                E("cUF", ch.Length > 2 ? ch.Substring(0, 2) : ""), E("dhRecbto", Agora()), E("chNFe", ch), proc?.Element(Nfe + "protNFe"));
        }

        XElement Inut(XElement d)
        {
            var inf = d.Element(Nfe + "infInut");
            // This stub checks only the signature, not the number range asked for, which SEFAZ
            // also validates.
            bool ok = Assinado(inf);
            string nProt = ok ? Num(V(d, "cUF")) : null;
            return Ret(d, "retInutNFe", new XElement(Nfe + "infInut", ok ? new XAttribute("Id", "ID" + nProt) : null, E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic),
                E("cStat", ok ? "102" : "297"), E("xMotivo", ok ? "Inutilização de número homologado" : "Rejeição: Assinatura difere do calculado"),
                new[] { "cUF", "ano", "CNPJ", "mod", "serie", "nNFIni", "nNFFin" }.Select(n => E(n, V(d, n))), E("dhRecbto", Agora()), ok ? E("nProt", nProt) : null));
        }

        XElement Canc(XElement d)
        {
            var inf = d.Element(Nfe + "infCanc");
            string ch = V(d, "chNFe"), cStat, xMotivo, nProt = null;
            var proc = Nota(ch);
            if (!ChaveOk(ch)) { cStat = "236"; xMotivo = "Rejeição: Chave de Acesso inválida"; }
            else if (!Assinado(inf)) { cStat = "297"; xMotivo = "Rejeição: Assinatura difere do calculado"; }
            else if (proc == null) { cStat = "217"; xMotivo = "Rejeição: NF-e não consta na base de dados da SEFAZ"; }
            else if (canceladas.Contains(ch)) { cStat = "218"; xMotivo = "Rejeição: NF-e já está cancelada na base de dados da SEFAZ"; }
            else if (V(proc.Element(Nfe + "protNFe"), "nProt") != V(d, "nProt")) { cStat = "222"; xMotivo = "Rejeição: Protocolo de Autorização de Uso difere do cadastrado"; }
            else { cStat = "101"; xMotivo = "Cancelamento de NF-e homologado"; nProt = Num(ch.Substring(0, 2)); canceladas.Add(ch); }
            return Ret(d, "retCancNFe", new XElement(Nfe + "infCanc", nProt == null ? null : new XAttribute("Id", "ID" + nProt), E("tpAmb", V(d, "tpAmb")),
                E("verAplic", VerAplic), E("cStat", cStat), E("xMotivo", xMotivo), E("cUF", ch.Length > 2 ? ch.Substring(0, 2) : ""), E("chNFe", ch),
                E("dhRecbto", Agora()), nProt == null ? null : E("nProt", nProt)));
        }

        XElement Evento(XElement d)
        {
            var rets = d.Elements(Nfe + "evento").Select(ev =>
            {
                var inf = ev.Element(Nfe + "infEvento");
                string ch = V(inf, "chNFe"), tp = V(inf, "tpEvento"), cStat, xMotivo, nProt = null;
                // Every event type gets the same checks here, and only 110111 changes state, by
                // marking the NF-e cancelled. SEFAZ applies rules for each event type.
                if (!ChaveOk(ch)) { cStat = "236"; xMotivo = "Rejeição: Chave de Acesso inválida"; }
                else if (!Assinado(inf)) { cStat = "297"; xMotivo = "Rejeição: Assinatura difere do calculado"; }
                else if (Nota(ch) == null) { cStat = "494"; xMotivo = "Rejeição: Chave de Acesso inexistente"; }
                else if (canceladas.Contains(ch)) { cStat = "218"; xMotivo = "Rejeição: NF-e já está cancelada na base de dados da SEFAZ"; }
                else { cStat = "135"; xMotivo = "Evento registrado e vinculado a NF-e"; nProt = Num(ch.Substring(0, 2)); if (tp == "110111") canceladas.Add(ch); }
                return new XElement(Nfe + "retEvento", new XAttribute("versao", (string)ev.Attribute("versao") ?? "1.00"),
                    new XElement(Nfe + "infEvento", nProt == null ? null : new XAttribute("Id", "ID" + nProt), E("tpAmb", V(inf, "tpAmb")), E("verAplic", VerAplic),
                        E("cOrgao", V(inf, "cOrgao")), E("cStat", cStat), E("xMotivo", xMotivo), E("chNFe", ch), E("tpEvento", tp),
                        E("nSeqEvento", V(inf, "nSeqEvento")), E("dhRegEvento", Agora()), nProt == null ? null : E("nProt", nProt)));
            }).ToList();
            return Ret(d, "retEnvEvento", E("idLote", V(d, "idLote")), E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic), E("cOrgao", V(d, "cOrgao")),
                E("cStat", "128"), E("xMotivo", "Lote de Evento Processado"), rets);
        }

        // Taxpayer query: answered from the issuers and recipients of the NF-e authorised here.
        XElement ConsCad(XElement d)
        {
            // cSit is always 1 here and at most one party comes back, whereas the SEFAZ cadastre
            // reports the taxpayer's real situation.
            var pedido = d.Descendants().FirstOrDefault(e => e.Name.LocalName == "CNPJ" || e.Name.LocalName == "CPF" || e.Name.LocalName == "IE");
            var cad = pedido == null ? null : Partes(notas).FirstOrDefault(p => (string)p.Element(Nfe + pedido.Name.LocalName) == pedido.Value);
            return Ret(d, "retConsCad", new XElement(Nfe + "infCons", E("verAplic", VerAplic), E("xServ", V(d, "xServ")), E("UF", V(d, "UF")),
                pedido == null ? null : new XElement(pedido), E("dhCons", Agora()), E("cStat", cad != null ? "111" : "259"),
                E("xMotivo", cad != null ? "Consulta cadastro com uma ocorrência" : "Rejeição: CNPJ da consulta não cadastrado como contribuinte na UF"),
                cad == null ? null : E("infCad", cad.Element(Nfe + "IE"), cad.Element(Nfe + "CNPJ") ?? cad.Element(Nfe + "CPF"),
                    E("UF", V(cad, "UF")), E("cSit", "1"), E("xNome", V(cad, "xNome")))));
        }

        // DF-e distribution: the nfeProc of the NF-e where the CNPJ/CPF asked is issuer or recipient, after the NSU asked.
        XElement Dist(XElement d)
        {
            string quem = V(d, "CNPJ") + V(d, "CPF"), ch = V(d, "chNFe"), nsu = V(d, "NSU");
            // A recipient gets the whole nfeProc here, just as the issuer does. SEFAZ sends a
            // recipient only a summary until the NF-e is acknowledged.
            var meus = notas.Select((p, i) => new { p, nsu = i + 1L }).Where(x => Partes(new[] { x.p }).Any(e => Doc(e) == quem)).ToList();
            var docs = (ch != "" ? meus.Where(x => Chave(x.p) == ch) : nsu != "" ? meus.Where(x => x.nsu == long.Parse(nsu))
                : meus.Where(x => x.nsu > long.Parse("0" + V(d, "ultNSU")))).Take(50).ToList();
            string ult = docs.Count > 0 ? docs.Last().nsu.ToString("D15") : (V(d, "ultNSU") + nsu).PadLeft(15, '0');
            return Ret(d, "retDistDFeInt", E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic), E("cStat", docs.Count > 0 ? "138" : "137"),
                E("xMotivo", docs.Count > 0 ? "Documento localizado" : "Nenhum documento localizado"), E("dhResp", Agora()), E("ultNSU", ult),
                E("maxNSU", (meus.Count > 0 ? meus.Last().nsu : 0).ToString("D15")),
                docs.Count == 0 ? null : E("loteDistDFeInt", docs.Select(x => new XElement(Nfe + "docZip", new XAttribute("NSU", x.nsu.ToString("D15")),
                    new XAttribute("schema", "procNFe_v" + x.p.Attribute("versao").Value + ".xsd"), Gzip(x.p.ToString(SaveOptions.DisableFormatting))))));
        }

        // Recipient query: the NF-e issued to the CNPJ asked, after the NSU asked (indEmi=1 leaves out those of its own CNPJ root).
        XElement ConsDest(XElement d)
        {
            string cnpj = V(d, "CNPJ");
            var docs = notas.Select((p, i) => new { p, nsu = i + 1L })
                .Where(x => V(x.p.Descendants(Nfe + "dest").FirstOrDefault(), "CNPJ") == cnpj && x.nsu > long.Parse("0" + V(d, "ultNSU"))
                    && !(V(d, "indEmi") == "1" && V(Emit(x.p), "CNPJ").PadRight(8).Substring(0, 8) == cnpj.PadRight(8).Substring(0, 8))).ToList();
            // indCont is always 0 because every match comes back in one answer. SEFAZ pages the
            // result and sets indCont when more documents remain.
            return Ret(d, "retConsNFeDest", E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic), E("cStat", docs.Count > 0 ? "138" : "137"),
                E("xMotivo", docs.Count > 0 ? "Documento localizado para o Destinatário" : "Nenhum documento localizado para o Destinatário"),
                E("dhResp", Agora()), E("indCont", "0"), E("ultNSU", docs.Count > 0 ? docs.Last().nsu.ToString() : V(d, "ultNSU")),
                docs.Select(x => E("ret", new XElement(Nfe + "resNFe", new XAttribute("NSU", x.nsu), E("chNFe", Chave(x.p)), E("CNPJ", V(Emit(x.p), "CNPJ")),
                    E("xNome", V(Emit(x.p), "xNome")), E("vNF", V(x.p, "vNF")), E("cSitNFe", canceladas.Contains(Chave(x.p)) ? "3" : "1")))));
        }

        XElement Download(XElement d)
        {
            string ch = V(d, "chNFe");
            var proc = Nota(ch);
            return Ret(d, "retDownloadNFe", E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic), E("cStat", "139"), E("xMotivo", "Pedido de Download processado"),
                E("dhResp", Agora()), E("retNFe", E("chNFe", ch), E("cStat", proc != null ? "140" : "217"),
                    E("xMotivo", proc != null ? "Download disponibilizado" : "Rejeição: NF-e não consta na base de dados da SEFAZ"),
                    proc == null ? null : E("procNFe", new XElement(proc))));
        }

        XElement Dpec(XElement d)
        {
            var inf = d.DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName == "infDPEC");
            var chaves = d.Descendants().Where(e => e.Name.LocalName == "chNFe").Select(e => e.Value).ToList();
            string cStat, xMotivo, nReg = null;
            if (inf == null || !Assinado(inf)) { cStat = "297"; xMotivo = "Rejeição: Assinatura difere do calculado"; }
            else if (chaves.Count == 0 || !chaves.All(ChaveOk)) { cStat = "236"; xMotivo = "Rejeição: Chave de Acesso inválida"; }
            else { cStat = "124"; xMotivo = "DPEC recebido pelo Sistema de Contingência Eletrônica"; nReg = Num(V(d, "cUF")); dpecs[nReg] = d; }
            return Ret(d, "retDPEC", new XElement(Nfe + "infDPECReg", nReg == null ? null : new XAttribute("Id", "RETDPEC" + nReg), E("tpAmb", V(d, "tpAmb")),
                E("verAplic", VerAplic), E("cStat", cStat), E("xMotivo", xMotivo), E("dhRegDPEC", Agora()), nReg == null ? null : E("nRegDPEC", nReg),
                chaves.Select(c => E("chNFe", c))));
        }

        XElement ConsDpec(XElement d)
        {
            string ch = V(d, "chNFe"), nReg = V(d, "nRegDPEC");
            var env = dpecs.Where(x => x.Key == nReg || (ch != "" && x.Value.Descendants().Any(e => e.Name.LocalName == "chNFe" && e.Value == ch)))
                .Select(x => x.Value).FirstOrDefault();
            return Ret(d, "retConsDPEC", E("tpAmb", V(d, "tpAmb")), E("verAplic", VerAplic), E("cStat", env != null ? "125" : ch != "" ? "127" : "126"),
                E("xMotivo", env != null ? "DPEC localizado" : ch != "" ? "Inexiste DPEC para a chave de acesso da NF-e informada" : "Inexiste DPEC para o número de registro de DPEC informado"),
                env == null ? null : new XElement(env));
        }

        // Signature of the element inf (Reference "#Id"), checked against the certificate in its KeyInfo.
        static bool Assinado(XElement inf)
        {
            try
            {
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.LoadXml(inf.Parent.ToString(SaveOptions.DisableFormatting));
                var sig = (XmlElement)doc.DocumentElement.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
                var signed = new SignedXml(doc);
                signed.LoadXml(sig);
                // CheckSignature with verifySignatureOnly set to true tests the signature only
                // against the certificate embedded in KeyInfo and builds no chain. SEFAZ also
                // requires that certificate to chain to a trusted root.
                if (signed.SignedInfo.References.Count != 1 || ((Reference)signed.SignedInfo.References[0]).Uri != "#" + (string)inf.Attribute("Id")) return false;
                var cert = new X509Certificate2(Convert.FromBase64String(sig.GetElementsByTagName("X509Certificate", SignedXml.XmlDsigNamespaceUrl)[0].InnerText));
                return signed.CheckSignature(cert, true);
            }
            catch { return false; }
        }

        // Access key: 44 digits, the last one mod 11 (weights 2..9 from the right) of the other 43.
        static bool ChaveOk(string ch)
        {
            if (ch.Length != 44 || !ch.All(char.IsDigit)) return false;
            int soma = 0;
            for (int i = 42, p = 2; i >= 0; i--, p = p == 9 ? 2 : p + 1) soma += (ch[i] - '0') * p;
            int r = soma % 11;
            return ch[43] - '0' == (r < 2 ? 0 : 11 - r);
        }

        XElement Nota(string ch) => notas.FirstOrDefault(p => Chave(p) == ch);
        static string Chave(XElement proc) => V(proc.Element(Nfe + "protNFe"), "chNFe");
        static XElement Emit(XElement proc) => proc.Descendants(Nfe + "emit").FirstOrDefault();
        static IEnumerable<XElement> Partes(IEnumerable<XElement> procs) => procs.SelectMany(p => p.Descendants().Where(e => e.Name == Nfe + "emit" || e.Name == Nfe + "dest"));
        static string Doc(XElement parte) => (string)parte.Element(Nfe + "CNPJ") ?? (string)parte.Element(Nfe + "CPF");

        string Num(string cUF) => cUF.PadLeft(2, '0') + (++seq).ToString("D13");
        static string Agora() => DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(-3)).ToString("yyyy-MM-ddTHH:mm:sszzz");
        static string V(XElement e, string nome) => e?.Descendants().FirstOrDefault(x => x.Name.LocalName == nome)?.Value ?? "";
        static XElement E(string nome, params object[] conteudo) => new XElement(Nfe + nome, conteudo);
        static XElement Ret(XElement pedido, string nome, params object[] conteudo) =>
            new XElement(Nfe + nome, new XAttribute("versao", (string)pedido.Attribute("versao") ?? ""), conteudo);

        static string Gzip(string texto)
        {
            var ms = new MemoryStream();
            using (var gz = new GZipStream(ms, CompressionMode.Compress)) { var b = Encoding.UTF8.GetBytes(texto); gz.Write(b, 0, b.Length); }
            return Convert.ToBase64String(ms.ToArray());
        }
    }
}
