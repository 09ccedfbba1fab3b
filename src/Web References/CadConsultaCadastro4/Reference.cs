namespace nfec.CadConsultaCadastro4
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "CadConsultaCadastro4Soap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/CadConsultaCadastro4")]
    public partial class CadConsultaCadastro4 : SoapHttpClientProtocol
    {
        public CadConsultaCadastro4()
        {
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Url = global::nfec.Properties.Settings.Default.nfec_CadConsultaCadastro4_CadConsultaCadastro4;
        }

        [SoapDocumentMethod("http://www.portalfiscal.inf.br/nfe/wsdl/CadConsultaCadastro4/consultaCadastro", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("nfeResultMsg", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/CadConsultaCadastro4")]
        public XmlNode consultaCadastro([XmlElement(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/CadConsultaCadastro4")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("consultaCadastro", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }
}
