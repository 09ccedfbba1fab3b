namespace nfec.sefazNfeRecepcao
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "NfeRecepcaoSoap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeRecepcao")]
    public partial class NfeRecepcao : SoapHttpClientProtocol
    {
        public NfeRecepcao()
        {
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Url = global::nfec.Properties.Settings.Default.nfec_sefazNfeRecepcao_NfeRecepcao;
        }

        [SoapDocumentMethod("http://www.portalfiscal.inf.br/nfe/wsdl/NfeRecepcao/nfeRecepcaoLote", RequestNamespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeRecepcao", ResponseNamespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeRecepcao", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string nfeRecepcaoLote(string nfeCabecMsg, string nfeDadosMsg)
        {
            object[] results = this.Invoke("nfeRecepcaoLote", new object[] { nfeCabecMsg, nfeDadosMsg });
            return (string)results[0];
        }
    }
}
