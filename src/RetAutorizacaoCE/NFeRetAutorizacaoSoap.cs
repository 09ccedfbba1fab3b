#pragma warning disable 1591
namespace nfec.RetAutorizacaoCE {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4", ConfigurationName="RetAutorizacaoCE.NFeRetAutorizacaoSoap")]
    public interface NFeRetAutorizacaoSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4/nfeRetAutorizacaoLote", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        nfec.RetAutorizacaoCE.nfeRetAutorizacaoLoteResponse nfeRetAutorizacaoLote(nfec.RetAutorizacaoCE.nfeRetAutorizacaoLoteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4/nfeRetAutorizacaoLote", ReplyAction="*")]
        System.Threading.Tasks.Task<nfec.RetAutorizacaoCE.nfeRetAutorizacaoLoteResponse> nfeRetAutorizacaoLoteAsync(nfec.RetAutorizacaoCE.nfeRetAutorizacaoLoteRequest request);
    }
}
#pragma warning restore 1591
