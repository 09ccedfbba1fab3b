#pragma warning disable 1591
namespace nfec.RetAutorizacaoMT {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4", ConfigurationName="RetAutorizacaoMT.NfeRetAutorizacao4Soap")]
    public interface NfeRetAutorizacao4Soap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4/nfeRetAutorizacaoLote", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        nfec.RetAutorizacaoMT.nfeRetAutorizacaoLoteResponse nfeRetAutorizacaoLote(nfec.RetAutorizacaoMT.nfeRetAutorizacaoLoteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4/nfeRetAutorizacaoLote", ReplyAction="*")]
        System.Threading.Tasks.Task<nfec.RetAutorizacaoMT.nfeRetAutorizacaoLoteResponse> nfeRetAutorizacaoLoteAsync(nfec.RetAutorizacaoMT.nfeRetAutorizacaoLoteRequest request);
    }
}
#pragma warning restore 1591
