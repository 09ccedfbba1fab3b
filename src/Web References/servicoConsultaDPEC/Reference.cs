namespace nfec.servicoConsultaDPEC
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "SCEConsultaRFBSoap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB")]
    public partial class SCEConsultaRFB : SoapHttpClientProtocol
    {
        public sceCabecMsg sceCabecMsgValue;

        public SCEConsultaRFB()
        {
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Url = global::nfec.Properties.Settings.Default.nfec_servicoConsultaDPEC_SCEConsultaRFB;
        }

        [SoapHeader("sceCabecMsgValue", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB/sceConsultaDPEC", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("sceConsultaDPECResult", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB")]
        public XmlNode sceConsultaDPEC([XmlElement(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("sceConsultaDPEC", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB")]
    [XmlRoot(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/SCEConsultaRFB", IsNullable = false)]
    public partial class sceCabecMsg : SoapHeader
    {
        public string versaoDados;
    }
}
