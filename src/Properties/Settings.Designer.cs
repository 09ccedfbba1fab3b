namespace nfec.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.6.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/nferecepcao.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_sefazNfeRecepcao_NfeRecepcao {
            get {
                return ((string)(this["nfec_sefazNfeRecepcao_NfeRecepcao"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/nferetrecepcao.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_sefazNfeRetRecepcao_NfeRetRecepcao {
            get {
                return ((string)(this["nfec_sefazNfeRetRecepcao_NfeRetRecepcao"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/nfecancelamento.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_sefazNfeCancelamento_NfeCancelamento {
            get {
                return ((string)(this["nfec_sefazNfeCancelamento_NfeCancelamento"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/nfeinutilizacao.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_sefazNfeInutilizacaoNF_NfeInutilizacao {
            get {
                return ((string)(this["nfec_sefazNfeInutilizacaoNF_NfeInutilizacao"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hnfe.sefaz.ba.gov.br/webservices/NfeConsulta/NfeConsulta.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_sefazNfeConsulta_NfeConsulta {
            get {
                return ((string)(this["nfec_sefazNfeConsulta_NfeConsulta"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hnfe.sefaz.ba.gov.br/webservices/NfeStatusServico/NfeStatusServico.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_sefazNfeStatusServico_NfeStatusServico {
            get {
                return ((string)(this["nfec_sefazNfeStatusServico_NfeStatusServico"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefaz.rs.gov.br/ws/nfestatusservico/NfeStatusServico2.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeStatusServico2_NfeStatusServico2 {
            get {
                return ((string)(this["nfec_NFeStatusServico2_NfeStatusServico2"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/nferecepcao/NfeRecepcao2.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeRecepcao2_NfeRecepcao2 {
            get {
                return ((string)(this["nfec_NFeRecepcao2_NfeRecepcao2"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/nferetrecepcao/NfeRetRecepcao2.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeRetRecepcao2_NfeRetRecepcao2 {
            get {
                return ((string)(this["nfec_NFeRetRecepcao2_NfeRetRecepcao2"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/nfeconsulta/NfeConsulta2.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeConsulta2_NfeConsulta2 {
            get {
                return ((string)(this["nfec_NFeConsulta2_NfeConsulta2"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/nfeinutilizacao/NfeInutilizacao2.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeInutilizacao2_NfeInutilizacao2 {
            get {
                return ((string)(this["nfec_NFeInutilizacao2_NfeInutilizacao2"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/nfecancelamento/NfeCancelamento2.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeCancelamento2_NfeCancelamento2 {
            get {
                return ((string)(this["nfec_NFeCancelamento2_NfeCancelamento2"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hnfe.sefaz.ba.gov.br/webservices/nfenw/NfeConsulta2.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeConsulta2BA_NfeConsulta2 {
            get {
                return ((string)(this["nfec_NFeConsulta2BA_NfeConsulta2"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.fazenda.sp.gov.br/nfeweb/services/nfeconsulta2.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeConsulta2SP_NfeConsulta2 {
            get {
                return ((string)(this["nfec_NFeConsulta2SP_NfeConsulta2"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.fazenda.sp.gov.br/nfeWEB/services/cadconsultacadastro.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeCadastro_CadConsultaCadastro {
            get {
                return ((string)(this["nfec_NFeCadastro_CadConsultaCadastro"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://sef.sefaz.rs.gov.br/ws/cadconsultacadastro/cadconsultacadastro2.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeCadastro2_CadConsultaCadastro2 {
            get {
                return ((string)(this["nfec_NFeCadastro2_CadConsultaCadastro2"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/recepcaoevento/recepcaoevento.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_nfeRecepEvento_RecepcaoEvento {
            get {
                return ((string)(this["nfec_nfeRecepEvento_RecepcaoEvento"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homolog.sefaz.go.gov.br/nfe/services/v2/NfeRecepcaoEvento")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_br_gov_go_sefaz_homolog_NfeRecepcaoEvento {
            get {
                return ((string)(this["nfec_br_gov_go_sefaz_homolog_NfeRecepcaoEvento"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.fazenda.gov.br/SCERecepcaoRFB/SCERecepcaoRFB.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_servicoDPEC_SCERecepcaoRFB {
            get {
                return ((string)(this["nfec_servicoDPEC_SCERecepcaoRFB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.fazenda.gov.br/SCEConsultaRFB/SCEConsultaRFB.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_servicoConsultaDPEC_SCEConsultaRFB {
            get {
                return ((string)(this["nfec_servicoConsultaDPEC_SCEConsultaRFB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.nfe.fazenda.gov.br/RecepcaoEvento/RecepcaoEvento.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_RecepcaoEvento_RecepcaoEvento {
            get {
                return ((string)(this["nfec_RecepcaoEvento_RecepcaoEvento"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NfeConsultaDest_NFeConsultaDest {
            get {
                return ((string)(this["nfec_NfeConsultaDest_NFeConsultaDest"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NfeDownloadNF_NfeDownloadNF {
            get {
                return ((string)(this["nfec_NfeDownloadNF_NfeDownloadNF"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/NfeAutorizacao/NFeAutorizacao.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeAutorizacao_NfeAutorizacao {
            get {
                return ((string)(this["nfec_NFeAutorizacao_NfeAutorizacao"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/NfeRetAutorizacao/NFeRetAutorizacao.as" +
            "mx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeRetAutorizacao_NfeRetAutorizacao {
            get {
                return ((string)(this["nfec_NFeRetAutorizacao_NfeRetAutorizacao"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.fazenda.pr.gov.br/nfe/NFeStatusServico3")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeStatusServico3_NfeStatusServico3 {
            get {
                return ((string)(this["nfec_NFeStatusServico3_NfeStatusServico3"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.fazenda.pr.gov.br/nfe/NFeRetAutorizacao3")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeAutorizacao3_NfeRetAutorizacao3 {
            get {
                return ((string)(this["nfec_NFeAutorizacao3_NfeRetAutorizacao3"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.fazenda.pr.gov.br/nfe/NFeAutorizacao3")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeAutorizacao3_NfeAutorizacao3 {
            get {
                return ((string)(this["nfec_NFeAutorizacao3_NfeAutorizacao3"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.fazenda.pr.gov.br/nfe/NFeConsulta3")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeConsulta3_NfeConsulta3 {
            get {
                return ((string)(this["nfec_NFeConsulta3_NfeConsulta3"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.fazenda.pr.gov.br/nfe/NFeInutilizacao3")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeInutilizacao3_NfeInutilizacao3 {
            get {
                return ((string)(this["nfec_NFeInutilizacao3_NfeInutilizacao3"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeDistribuicaoDFe1_NFeDistribuicaoDFe {
            get {
                return ((string)(this["nfec_NFeDistribuicaoDFe1_NFeDistribuicaoDFe"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeDistribuicaoNFe_NFeDistribuicaoDFe {
            get {
                return ((string)(this["nfec_NFeDistribuicaoNFe_NFeDistribuicaoDFe"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hnfe.sefaz.ba.gov.br/webservices/NfeInutilizacao/NfeInutilizacao.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NfeInutilizacao_NfeInutilizacao {
            get {
                return ((string)(this["nfec_NfeInutilizacao_NfeInutilizacao"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://nfe.sefaz.ce.gov.br:80/nfe2/services/CadConsultaCadastro2")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_br_gov_ce_sefaz_nfe_CadConsultaCadastro2 {
            get {
                return ((string)(this["nfec_br_gov_ce_sefaz_nfe_CadConsultaCadastro2"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefa.pr.gov.br/nfe/NFeStatusServico4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeStatusServico4PR_NFeStatusServico4 {
            get {
                return ((string)(this["nfec_NFeStatusServico4PR_NFeStatusServico4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefa.pr.gov.br/nfe/NFeAutorizacao4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeAutorizacao4_NFeAutorizacao4 {
            get {
                return ((string)(this["nfec_NFeAutorizacao4_NFeAutorizacao4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe.sefa.pr.gov.br/nfe/NFeRetAutorizacao4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeRetAutorizacao4_NFeRetAutorizacao4 {
            get {
                return ((string)(this["nfec_NFeRetAutorizacao4_NFeRetAutorizacao4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefa.pr.gov.br/nfe/NFeInutilizacao4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeInutilizacao4_NFeInutilizacao4 {
            get {
                return ((string)(this["nfec_NFeInutilizacao4_NFeInutilizacao4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefa.pr.gov.br/nfe/NFeConsultaProtocolo4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeConsultaProtocolo4_NFeConsultaProtocolo4 {
            get {
                return ((string)(this["nfec_NFeConsultaProtocolo4_NFeConsultaProtocolo4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefa.pr.gov.br/nfe/NFeRecepcaoEvento4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NFeRecepcaoEvento4_NFeRecepcaoEvento4 {
            get {
                return ((string)(this["nfec_NFeRecepcaoEvento4_NFeRecepcaoEvento4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://homologacao.nfe.sefa.pr.gov.br/nfe/CadConsultaCadastro4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_CadConsultaCadastro4_CadConsultaCadastro4 {
            get {
                return ((string)(this["nfec_CadConsultaCadastro4_CadConsultaCadastro4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://nfe-homologacao.svrs.rs.gov.br/ws/NfeStatusServico/NfeStatusServico4.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_NfeStatusServico4SVRS_NfeStatusServico4 {
            get {
                return ((string)(this["nfec_NfeStatusServico4SVRS_NfeStatusServico4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.sefaz.ms.gov.br:443/ws/NFeStatusServico4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_StatusServMS_NFeStatusServico4 {
            get {
                return ((string)(this["nfec_StatusServMS_NFeStatusServico4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.sefaz.ms.gov.br:443/ws/NFeAutorizacao4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_AutorizacaoMS_NFeAutorizacao4 {
            get {
                return ((string)(this["nfec_AutorizacaoMS_NFeAutorizacao4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.sefaz.ms.gov.br:443/ws/NFeRetAutorizacao4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_RetAutorizacaoMS_NFeRetAutorizacao4 {
            get {
                return ((string)(this["nfec_RetAutorizacaoMS_NFeRetAutorizacao4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.sefaz.ms.gov.br:443/ws/NFeRecepcaoEvento4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_RecepcaoEventoMS_NFeRecepcaoEvento4 {
            get {
                return ((string)(this["nfec_RecepcaoEventoMS_NFeRecepcaoEvento4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.sefaz.ms.gov.br:443/ws/NFeConsultaProtocolo4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_ConsultaMS_NFeConsultaProtocolo4 {
            get {
                return ((string)(this["nfec_ConsultaMS_NFeConsultaProtocolo4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.sefaz.ms.gov.br:443/ws/CadConsultaCadastro4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_ConsultaCadastroMS_CadConsultaCadastro4 {
            get {
                return ((string)(this["nfec_ConsultaCadastroMS_CadConsultaCadastro4"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://hom.nfe.sefaz.ms.gov.br:443/ws/NFeInutilizacao4")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string nfec_InutilizacaoMS_NFeInutilizacao4 {
            get {
                return ((string)(this["nfec_InutilizacaoMS_NFeInutilizacao4"]));
            }
        }
    }
}
