namespace nfec.nfeRecepEvento
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "RecepcaoEventoSoap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento")]
    public partial class RecepcaoEvento : SoapHttpClientProtocol
    {
        public nfeCabecMsg nfeCabecMsgValue;

        public RecepcaoEvento()
        {
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Url = global::nfec.Properties.Settings.Default.nfec_nfeRecepEvento_RecepcaoEvento;
        }

        [SoapHeader("nfeCabecMsgValue", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento/nfeRecepcaoEvento", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("nfeRecepcaoEventoResult", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento")]
        public XmlNode nfeRecepcaoEvento([XmlElement(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("nfeRecepcaoEvento", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento")]
    [XmlRoot(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/RecepcaoEvento", IsNullable = false)]
    public partial class nfeCabecMsg : SoapHeader
    {
        public string cUF;
        public string versaoDados;
    }
}
