namespace Vitoria.br.gov.es.vitoria.wsnfse {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="NotaFiscalServiceSoap", Namespace="http://www.abrasf.org.br/nfse.xsd")]
    public partial class NotaFiscalService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public NotaFiscalService() {
            this.Url = global::Vitoria.Properties.Settings.Default.Vitoria_br_gov_es_vitoria_wsnfse_NotaFiscalService;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.abrasf.org.br/nfse.xsd/RecepcionarLoteRps", RequestNamespace="http://www.abrasf.org.br/nfse.xsd", ResponseNamespace="http://www.abrasf.org.br/nfse.xsd", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RecepcionarLoteRps(string mensagemXML) {
            object[] results = this.Invoke("RecepcionarLoteRps", new object[] {
                        mensagemXML});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.abrasf.org.br/nfse.xsd/CancelarNfse", RequestNamespace="http://www.abrasf.org.br/nfse.xsd", ResponseNamespace="http://www.abrasf.org.br/nfse.xsd", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CancelarNfse(string mensagemXML) {
            object[] results = this.Invoke("CancelarNfse", new object[] {
                        mensagemXML});
            return ((string)(results[0]));
        }
    }
}
