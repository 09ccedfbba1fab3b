using ModuleSupport;
namespace nfec.StatusServicoPE {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class NFeStatusServico4Soap12Client : System.ServiceModel.ClientBase<NFeStatusServico4Soap12>, NFeStatusServico4Soap12 {
        
        /// <remarks/>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NFeStatusServico4Soap12Client() {
            ModuleInitializer.Initialize();
        }
        
        /// <remarks/>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NFeStatusServico4Soap12Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ModuleInitializer.Initialize();
        }
        
        /// <remarks/>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NFeStatusServico4Soap12Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ModuleInitializer.Initialize();
        }
        
        /// <remarks/>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NFeStatusServico4Soap12Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ModuleInitializer.Initialize();
        }
        
        /// <remarks/>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NFeStatusServico4Soap12Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ModuleInitializer.Initialize();
        }

        /// <remarks/>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        nfeStatusServicoNFResponse NFeStatusServico4Soap12.nfeStatusServicoNF(nfeStatusServicoNFRequest request) {
            return base.Channel.nfeStatusServicoNF(request);
        }
        
        /// <remarks/>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Xml.XmlNode nfeStatusServicoNF(System.Xml.XmlNode nfeDadosMsg) {
            nfeStatusServicoNFRequest inValue = new nfeStatusServicoNFRequest();
            inValue.nfeDadosMsg = nfeDadosMsg;
            nfeStatusServicoNFResponse retVal = ((NFeStatusServico4Soap12)(this)).nfeStatusServicoNF(inValue);
            return retVal.nfeResultMsg;
        }

        /// <remarks/>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<nfeStatusServicoNFResponse> NFeStatusServico4Soap12.nfeStatusServicoNFAsync(nfeStatusServicoNFRequest request) {
            return base.Channel.nfeStatusServicoNFAsync(request);
        }
        
        /// <remarks/>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task<nfeStatusServicoNFResponse> nfeStatusServicoNFAsync(System.Xml.XmlNode nfeDadosMsg) {
            nfeStatusServicoNFRequest inValue = new nfeStatusServicoNFRequest();
            inValue.nfeDadosMsg = nfeDadosMsg;
            return ((NFeStatusServico4Soap12)(this)).nfeStatusServicoNFAsync(inValue);
        }
    }
}
