namespace nfec.NFeInutilizacao2
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "NfeInutilizacao2Soap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2")]
    public partial class NfeInutilizacao2 : SoapHttpClientProtocol
    {
        public nfeCabecMsg nfeCabecMsgValue;

        public NfeInutilizacao2()
        {
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Url = global::nfec.Properties.Settings.Default.nfec_NFeInutilizacao2_NfeInutilizacao2;
        }

        [SoapHeader("nfeCabecMsgValue", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2/nfeInutilizacaoNF2", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("nfeInutilizacaoNF2Result", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2")]
        public XmlNode nfeInutilizacaoNF2([XmlElement(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("nfeInutilizacaoNF2", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2")]
    [XmlRoot(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao2", IsNullable = false)]
    public partial class nfeCabecMsg : SoapHeader
    {
        public string cUF;
        public string versaoDados;
    }
}
