namespace nfec.NFeDistribuicaoNFe
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "NFeDistribuicaoDFeSoap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe")]
    public partial class NFeDistribuicaoDFe : SoapHttpClientProtocol
    {
        public NFeDistribuicaoDFe()
        {
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Url = global::nfec.Properties.Settings.Default.nfec_NFeDistribuicaoNFe_NFeDistribuicaoDFe;
        }

        [SoapDocumentMethod("http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe/nfeDistDFeInteresse", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("nfeDistDFeInteresseResult", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe")]
        public XmlNode nfeDistDFeInteresse([XmlElement(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("nfeDistDFeInteresse", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }
}
