/*
 * Builds the SOAP request bodies for three national NF-e web services: document distribution by
 * NSU or access key, the query of notes addressed to the company, and the download of one note.
 * Each method first calls ValidaLicenca, then assembles the XML by string concatenation. It writes
 * the XML to a file in the folder given by the BD2 setting, which defaults to
 * Application.StartupPath, and passes that file path to a util sender. The SD1 setting and the DA9
 * flag are forwarded to every sender. Only the download method reads the reply itself; the other
 * two return the sender's result unchanged.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.ServiceModel;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Net.Security;

namespace nfec
{
    public partial class nfecsharp
    {


        /// <summary>
        /// Método para consulta por NSU na Receita Federal
        ///
        /// </summary>
        /// <param name="NSU">15 caracteres informado ou último NSU consultado</param>
        /// <param name="CNPJ">CNPJ</param>
        /// <param name="cUFAutor">Código da UF Brasil = 90 </param>
        /// <param name="chNFe">Chave de acesso 44 posições</param>
        /// <param name="ultNSU">True consulta e retorne o último NSU</param>
        public string DistribuicaoDFe(string NSU, string CNPJ, string cUFAutor, string chNFe, bool ultNSU)
        {
            // When the license check fails, the method returns "NE" instead of a service reply.
            if (ValidaLicenca())
            {
                // Left-pads a non-empty NSU with zeros to 15 characters. For example, "123" gets
                // 12 zeros and becomes "000000000000123". An NSU of 15 or more characters is kept
                // as is, and a null or empty NSU skips this step.
                if (NSU != null && NSU != string.Empty)
                {
                    if (NSU.Length < 15)
                    {
                        for (int i = NSU.Length; i < 15; i++)
                        {
                            NSU = "0" + NSU;
                        }
                    }
                }
                // Cria o arquivo de solicitação
                StringBuilder xml = new StringBuilder();
                xml.Append("<nfeDadosMsg xmlns='http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe'>");
                xml.Append("<distDFeInt xmlns='http://www.portalfiscal.inf.br/nfe' versao='1.00'>");
                // The UA2 setting is written into tpAmb as it stands, with an empty default.
                xml.Append("<tpAmb>" + util.ParametroConfig("UA2", "") + "</tpAmb>");
                if (!string.IsNullOrEmpty(cUFAutor))
                    xml.Append("<cUFAutor>" + cUFAutor + "</cUFAutor>");
                // CNPJ must not be null. A value shorter than 12 characters, such as an 11-digit
                // CPF, goes into a CPF element, and a 14-digit value goes into a CNPJ element.
                if (CNPJ.Length < 12)
                {
                    xml.Append("<CPF>" + CNPJ + "</CPF>");
                }
                else
                    xml.Append("<CNPJ>" + CNPJ + "</CNPJ>");

                // Picks exactly one query form. If ultNSU is false and there is no key, it sends
                // distNSU with the padded NSU as the last NSU seen. Otherwise a non-empty NSU
                // sends consNSU for that single NSU. Only when the NSU is empty does it send
                // consChNFe with the key. This means a key is ignored whenever an NSU is also
                // given.
                if (!ultNSU && string.IsNullOrEmpty(chNFe))
                {
                    xml.Append("<distNSU>");
                    xml.Append("<ultNSU>" + NSU + "</ultNSU>");
                    xml.Append("</distNSU>");
                }
                else if (!string.IsNullOrEmpty(NSU))
                {
                    xml.Append("<consNSU>");
                    xml.Append("<NSU>" + NSU + "</NSU>");
                    xml.Append("</consNSU>");
                }
                else
                {
                    xml.Append("<consChNFe>");
                    xml.Append("<chNFe>" + chNFe + "</chNFe>");
                    xml.Append("</consChNFe>");
                }
                xml.Append("</distDFeInt>");
                xml.Append("</nfeDadosMsg>");
                // Envia solictação via HTTP
                string path = util.ParametroConfig("BD2", Application.StartupPath);
                // The file name is fixed, so each call overwrites the request of the previous one.
                string pathEnvio = path + "\\distribuicaoNFe.xml";
                StreamWriter sWriter = new StreamWriter(pathEnvio);
                try
                {
                    sWriter.Write(xml.ToString());
                }
                finally
                {
                    sWriter.Close();
                }
                string resposta = string.Empty;

                bool enviado = false;
                if (File.Exists(pathEnvio))
                {
                    enviado = true;
                    if (enviado)
                    {
                        util utn = new util();
                        // HD6 set to "1" selects the homologation endpoint. Any other value,
                        // including the default "2", selects the production endpoint. DA9 set to
                        // "1" becomes the boolean passed as the last argument.
                        resposta = utn.NFEDistribuicaoDFe(util.ParametroConfig("SD1", "nfe"), (util.ParametroConfig("HD6", "2") == "1" ? "https://hom.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx" : "https://www1.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx"), pathEnvio, util.ParametroConfig("DA9", "0") == "1");
                    }
                }
                // If the request file is missing, this returns an empty string.
                return resposta;
            }
            else
                return "NE";
        }
        /// <summary>
        /// Método para Consulta NFe Recebidas
        /// </summary>
        public string ConsultaDest(string indNFe, string indEmi, string ultNSU)
        {
            if (ValidaLicenca())
            {
                // Cria o arquivo de solicitação
                StringBuilder xml = new StringBuilder();
                xml.Append("<nfeDadosMsg xmlns='http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaDest'>");
                xml.Append("<consNFeDest xmlns='http://www.portalfiscal.inf.br/nfe' versao='1.00'>");
                xml.Append("<tpAmb>" + util.ParametroConfig("UA2", "") + "</tpAmb>");
                xml.Append("<xServ>CONSULTAR NFE DEST</xServ>");
                // Unlike DistribuicaoDFe, the CNPJ here comes from the MB2 setting rather than
                // from a parameter.
                xml.Append("<CNPJ>" + util.ParametroConfig("MB2", "") + "</CNPJ>");
                // indNFe, indEmi and ultNSU are inserted as passed, with no padding or checks.
                xml.Append("<indNFe>" + indNFe + "</indNFe>");
                xml.Append("<indEmi>" + indEmi + "</indEmi>");
                xml.Append("<ultNSU>" + ultNSU + "</ultNSU>");
                xml.Append("</consNFeDest>");
                xml.Append("</nfeDadosMsg>");
                // Envia solictação via HTTP
                string path = util.ParametroConfig("BD2", Application.StartupPath);
                string pathEnvio = path + "\\ConsultaDest.xml";
                StreamWriter sWriter = new StreamWriter(pathEnvio);
                try
                {
                    sWriter.Write(xml.ToString());
                }
                finally
                {
                    sWriter.Close();
                }
                string resposta = string.Empty;

                bool enviado = false;
                if (File.Exists(pathEnvio))
                {
                    enviado = true;
                    if (enviado)
                    {
                        util utn = new util();
                        // This endpoint is fixed to production, and HD6 is not consulted.
                        resposta = utn.NFeConsultaDest(util.ParametroConfig("SD1", "nfe"), "https://www1.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx", pathEnvio, util.ParametroConfig("DA9", "0") == "1");
                    }
                }
                return resposta;
            }
            else
                return "NE";
        }


        /// <summary>
        /// Método para DownloadNFe
        /// </summary>
        /// <param name="chNFe">chave de acesso de uma nota fiscal</param>
        public string DonwloadNFe(string chNFe, string pathNFe)
        {
            if (ValidaLicenca())
            {
                // Cria o arquivo de solicitação
                StringBuilder xml = new StringBuilder();

                // The key is trimmed and passed through LimpaTexto before use. It is used both in
                // the request and in the file names, and a null key fails at Trim.
                chNFe = util.LimpaTexto(chNFe.Trim());

                xml.Append("<nfeDadosMsg xmlns='http://www.portalfiscal.inf.br/nfe/wsdl/NFeDownloadNF'>");
                xml.Append("<downloadNFe xmlns='http://www.portalfiscal.inf.br/nfe' versao='1.00'>");
                xml.Append("<tpAmb>" + util.ParametroConfig("UA2", "") + "</tpAmb>");
                xml.Append("<xServ>DOWNLOAD NFE</xServ>");
                xml.Append("<CNPJ>" + util.ParametroConfig("MB2", "") + "</CNPJ>");
                xml.Append("<chNFe>" + chNFe + "</chNFe>");
                xml.Append("</downloadNFe>");
                xml.Append("</nfeDadosMsg>");
                // Envia solictação via HTTP
                string path = util.ParametroConfig("BD2", Application.StartupPath);
                string pathEnvio = path + "\\DonwloadNFe_" + chNFe + ".xml";
                string pathOriginal = string.Empty;
                // An empty pathNFe saves the note as <key>.xml in the BD2 folder. Any other value
                // is used as the full target path.
                pathOriginal = pathNFe == string.Empty ? path + "\\" + chNFe + ".xml" : pathNFe;
                StreamWriter sWriter = new StreamWriter(pathEnvio);
                try
                {
                    sWriter.Write(xml.ToString());
                }
                finally
                {
                    sWriter.Close();
                }
                string resposta = string.Empty;
                bool enviado = false;

                if (File.Exists(pathEnvio))
                {
                    enviado = true;
                    if (enviado)
                    {
                        util utn = new util();
                        // The endpoint comes from the GB8 setting. The value returned is loaded
                        // below as an XML file path, so it is treated as a path and not as XML
                        // text.
                        resposta = utn.NFeDownloadNF(util.ParametroConfig("SD1", "nfe"), util.ParametroConfig("GB8", ""), pathEnvio, util.ParametroConfig("DA9", "0") == "1");
                        XmlDocument xmlResp = new XmlDocument();
                        xmlResp.Load(resposta);
                        // Success needs both cStat 138 and an nfeProc element in the reply. Each
                        // is found with IndexOf greater than 0, so a match at position 0 would not
                        // count.
                        if (xmlResp.InnerXml.IndexOf("<cStat>138</cStat>") > 0)
                        {
                            if (xmlResp.InnerXml.IndexOf("<nfeProc") > 0)
                            {
                                // Any file already at the target is deleted first, so the move can
                                // take its place. The reply file is then moved there, and the
                                // target path is returned.
                                if (File.Exists(pathOriginal))
                                    File.Delete(pathOriginal);
                                File.Move(resposta, pathOriginal);
                                return pathOriginal;
                            }
                        }
                        // If the reply was not a stored note, the first cStat in the document is
                        // turned into a status text by RetornoStatus.
                        if (xmlResp.GetElementsByTagName("cStat").Count > 0)
                            return RetornoStatus(xmlResp.GetElementsByTagName("cStat")[0].InnerXml, "");

                    }
                }
                else
                    resposta += util.MostrarMensagem("Nota fiscal não localizada:" + pathEnvio, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // This empty string is returned when the license check fails (not "NE" as in the other
            // methods), when the reply has no cStat, or after the not-found message is shown.
            return "";
        }

    }
}
