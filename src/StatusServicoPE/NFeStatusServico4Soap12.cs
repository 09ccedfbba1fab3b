namespace nfec.StatusServicoPE {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeStatusServico4", ConfigurationName="StatusServicoPE.NFeStatusServico4Soap12")]
    public interface NFeStatusServico4Soap12 {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeStatusServico4/nfeStatusServicoNF", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        nfeStatusServicoNFResponse nfeStatusServicoNF(nfeStatusServicoNFRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeStatusServico4/nfeStatusServicoNF", ReplyAction="*")]
        System.Threading.Tasks.Task<nfeStatusServicoNFResponse> nfeStatusServicoNFAsync(nfeStatusServicoNFRequest request);
    }
}
