namespace Elvanex.br.com.sigiss.elvanex {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WebServiceSigISSBinding", Namespace="http://elvanex.sigiss.com.br/")]
    public class WebServiceSigISS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public WebServiceSigISS() {
            this.Url = global::Elvanex.Properties.Settings.Default.Elvanex_br_com_sigiss_elvanex_WebServiceSigISS;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://elvanex.sigiss.com.br/GerarNota", RequestNamespace="http://elvanex.sigiss.com.br/", ResponseNamespace="http://elvanex.sigiss.com.br/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("RetornoNota")]
        public tcRetornoNota GerarNota(tcDescricaoRps DescricaoRps, [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)] out tcEstruturaDescricaoErros[] DescricaoErros) {
            object[] results = this.Invoke("GerarNota", new object[] {
                        DescricaoRps});
            DescricaoErros = ((tcEstruturaDescricaoErros[])(results[1]));
            return ((tcRetornoNota)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://elvanex.sigiss.com.br/")]
    public partial class tcDescricaoRps {
        
        /// <remarks/>
        public string ccm;
        
        /// <remarks/>
        public string cnpj;
        
        /// <remarks/>
        public string senha;
        
        /// <remarks/>
        public string aliquota_simples;
        
        /// <remarks/>
        public int servico;
        
        /// <remarks/>
        public string situacao;
        
        /// <remarks/>
        public string valor;
        
        /// <remarks/>
        public string @base;
        
        /// <remarks/>
        public string descricaoNF;
        
        /// <remarks/>
        public int tomador_tipo;
        
        /// <remarks/>
        public string tomador_cnpj;
        
        /// <remarks/>
        public string tomador_email;
        
        /// <remarks/>
        public string tomador_razao;
        
        /// <remarks/>
        public string tomador_endereco;
        
        /// <remarks/>
        public string tomador_numero;
        
        /// <remarks/>
        public string tomador_bairro;
        
        /// <remarks/>
        public string tomador_CEP;
        
        /// <remarks/>
        public string tomador_cod_cidade;
        
        /// <remarks/>
        public int rps_num;
        
        /// <remarks/>
        public string rps_serie;
        
        /// <remarks/>
        public int rps_dia;
        
        /// <remarks/>
        public int rps_mes;
        
        /// <remarks/>
        public int rps_ano;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://elvanex.sigiss.com.br/")]
    public partial class tcRetornoNota {
        
        /// <remarks/>
        public int Nota;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://elvanex.sigiss.com.br/")]
    public partial class tcEstruturaDescricaoErros {
        
        /// <remarks/>
        public string DescricaoErro;
    }
}
