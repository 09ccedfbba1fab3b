namespace nfec.NFeInutilizacao3
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "NfeInutilizacao3Soap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao3")]
    public partial class NfeInutilizacao3 : SoapHttpClientProtocol
    {
        public nfeCabecMsg nfeCabecMsgValue;

        public NfeInutilizacao3()
        {
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Url = global::nfec.Properties.Settings.Default.nfec_NFeInutilizacao3_NfeInutilizacao3;
        }

        [SoapHeader("nfeCabecMsgValue", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao3/nfeInutilizacaoNF", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("nfeInutilizacaoNFResult", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao3")]
        public XmlNode nfeInutilizacaoNF([XmlElement(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao3")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("nfeInutilizacaoNF", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao3")]
    [XmlRoot(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeInutilizacao3", IsNullable = false)]
    public partial class nfeCabecMsg : SoapHeader
    {
        public string cUF;
        public string versaoDados;
    }
}
