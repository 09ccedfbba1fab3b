namespace nfec.StatusServicoSVSP {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeStatusServico4", ConfigurationName="StatusServicoSVSP.NfeStatusServico4Soap")]
    internal interface NfeStatusServico4Soap {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeStatusServico4/nfeStatusServicoNF", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        nfeStatusServicoNFResponse nfeStatusServicoNF(nfeStatusServicoNFRequest request);
    }
}
