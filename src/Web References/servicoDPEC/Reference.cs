namespace nfec.servicoDPEC
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "SCERecepcaoRFBSoap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB")]
    public partial class SCERecepcaoRFB : SoapHttpClientProtocol
    {
        public sceCabecMsg sceCabecMsgValue;

        public SCERecepcaoRFB()
        {
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Url = global::nfec.Properties.Settings.Default.nfec_servicoDPEC_SCERecepcaoRFB;
        }

        [SoapHeader("sceCabecMsgValue", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB/sceRecepcaoDPEC", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("sceRecepcaoDPECResult", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB")]
        public XmlNode sceRecepcaoDPEC([XmlElement(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("sceRecepcaoDPEC", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB")]
    [XmlRoot(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/SCERecepcaoRFB", IsNullable = false)]
    public partial class sceCabecMsg : SoapHeader
    {
        public string versaoDados;
    }
}
