using System;
using System.ServiceModel;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Threading.Tasks;
using System.Xml.Schema;

using System.ServiceModel.Channels;


namespace nfec.AutorizacaoMG {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.portalfiscal.inf.br/nfe/wsdl/NFeAutorizacao4", ConfigurationName="AutorizacaoMG.NFeAutorizacao4Soap")]
    public interface NFeAutorizacao4Soap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeAutorizacao4/NFeAutorizacao4Lote", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        nfec.AutorizacaoMG.NFeAutorizacao4LoteResponse NFeAutorizacao4Lote(nfec.AutorizacaoMG.NFeAutorizacao4Lote request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeAutorizacao4/NFeAutorizacao4Lote", ReplyAction="*")]
        System.Threading.Tasks.Task<nfec.AutorizacaoMG.NFeAutorizacao4LoteResponse> NFeAutorizacao4LoteAsync(nfec.AutorizacaoMG.NFeAutorizacao4Lote request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeAutorizacao4/NFeAutorizacao4LoteZip", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        nfec.AutorizacaoMG.NFeAutorizacao4LoteZipResponse NFeAutorizacao4LoteZip(nfec.AutorizacaoMG.NFeAutorizacao4LoteZip request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.portalfiscal.inf.br/nfe/wsdl/NFeAutorizacao4/NFeAutorizacao4LoteZip", ReplyAction="*")]
        System.Threading.Tasks.Task<nfec.AutorizacaoMG.NFeAutorizacao4LoteZipResponse> NFeAutorizacao4LoteZipAsync(nfec.AutorizacaoMG.NFeAutorizacao4LoteZip request);
    }
}
