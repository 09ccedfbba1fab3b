using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace nfec
{
    /// <summary>
    /// Assinatura digital XML (XML-DSig enveloped, RSA-SHA1/SHA1, C14N) do elemento informado,
    /// com o certificado informado, como exigido pela SEFAZ.
    /// </summary>
    public class AssinaturaDigital
    {
        public string XMLStringAssinado { get; private set; } = string.Empty;

        public string mensagemResultado { get; private set; } = string.Empty;

        /// <summary>
        /// Assina o elemento tagUri do XML. Retorna 0 quando assinou; 1 certificado sem chave
        /// privada ou não encontrado; 2 XML mal formado; 3 tag inexistente; 4 tag repetida;
        /// 5 falha ao assinar.
        /// </summary>
        public int Assinar(string XMLString, string tagUri, X509Certificate2 X509Cert)
        {
            XMLStringAssinado = string.Empty;
            try
            {
                if (X509Cert == null || !X509Cert.HasPrivateKey)
                    throw new Exception("sem chave privada");
            }
            catch (Exception)
            {
                mensagemResultado = "Certificado digital não encontrado ou sem chave privada.";
                return 1;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(XMLString);
            }
            catch (XmlException e)
            {
                mensagemResultado = "XML mal formado: " + e.Message;
                return 2;
            }

            XmlNodeList tags = doc.GetElementsByTagName(tagUri);
            if (tags.Count == 0)
            {
                mensagemResultado = "A tag " + tagUri + " não existe no XML.";
                return 3;
            }
            if (tags.Count > 1)
            {
                mensagemResultado = "A tag " + tagUri + " não é única no XML.";
                return 4;
            }

            try
            {
                XmlElement elemento = (XmlElement)tags[0];
                SignedXml signedXml = new SignedXml(doc);
                signedXml.SigningKey = X509Cert.PrivateKey;
                signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;

                Reference reference = new Reference("#" + elemento.GetAttribute("Id"));
                reference.DigestMethod = SignedXml.XmlDsigSHA1Url;
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                reference.AddTransform(new XmlDsigC14NTransform());
                signedXml.AddReference(reference);

                KeyInfo keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(X509Cert));
                signedXml.KeyInfo = keyInfo;
                signedXml.ComputeSignature();

                // A assinatura fica ao lado do elemento assinado, dentro do seu pai.
                elemento.ParentNode.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
                XMLStringAssinado = doc.OuterXml;
                // The phrase follows the tag's name: callers look for it after position 0.
                mensagemResultado = tagUri + ": Assinatura realizada com sucesso";
                return 0;
            }
            catch (Exception e)
            {
                mensagemResultado = "Erro ao assinar o XML: " + e.Message;
                return 5;
            }
        }
    }
}
