namespace nfec.NfeConsultaDest
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "NFeConsultaDestSoap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaDest")]
    public partial class NFeConsultaDest : SoapHttpClientProtocol
    {
        public nfeCabecMsg nfeCabecMsgValue;

        public NFeConsultaDest()
        {
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Url = global::nfec.Properties.Settings.Default.nfec_NfeConsultaDest_NFeConsultaDest;
        }

        [SoapHeader("nfeCabecMsgValue", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaDest/nfeConsultaNFDest", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("nfeConsultaNFDestResult", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaDest")]
        public XmlNode nfeConsultaNFDest([XmlElement(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaDest")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("nfeConsultaNFDest", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaDest")]
    [XmlRoot(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaDest", IsNullable = false)]
    public partial class nfeCabecMsg : SoapHeader
    {
        public string cUF;
        public string versaoDados;
    }
}
