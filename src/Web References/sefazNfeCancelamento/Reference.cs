namespace nfec.sefazNfeCancelamento
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "NfeCancelamentoSoap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeCancelamento")]
    public partial class NfeCancelamento : SoapHttpClientProtocol
    {
        public NfeCancelamento()
        {
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Url = global::nfec.Properties.Settings.Default.nfec_sefazNfeCancelamento_NfeCancelamento;
        }

        [SoapDocumentMethod("http://www.portalfiscal.inf.br/nfe/wsdl/NfeCancelamento/nfeCancelamentoNF", RequestNamespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeCancelamento", ResponseNamespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NfeCancelamento", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string nfeCancelamentoNF(string nfeCabecMsg, string nfeDadosMsg)
        {
            object[] results = this.Invoke("nfeCancelamentoNF", new object[] { nfeCabecMsg, nfeDadosMsg });
            return (string)results[0];
        }
    }
}
