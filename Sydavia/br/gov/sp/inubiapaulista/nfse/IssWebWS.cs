using Sydavia.br.gov.sp.obravio.nfse;
namespace Sydavia.br.gov.sp.inubiapaulista.nfse {
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Web.Services.WebServiceBinding(Name = "IssWebWSSoapBinding", Namespace = "http://ws.issweb.sydavia.com.br/")]
    public class IssWebWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback consultarNfseServicoTomadoOperationCompleted;
        private System.Threading.SendOrPostCallback consultarNfsePorRpsOperationCompleted;
        private System.Threading.SendOrPostCallback recepcionarLoteRpsOperationCompleted;
        private System.Threading.SendOrPostCallback consultarNfseServicoPrestadoOperationCompleted;
        private System.Threading.SendOrPostCallback gerarNfseOperationCompleted;
        private System.Threading.SendOrPostCallback cancelarNfseOperationCompleted;
        private System.Threading.SendOrPostCallback substituirNfseOperationCompleted;
        private System.Threading.SendOrPostCallback consultarLoteRpsOperationCompleted;
        private System.Threading.SendOrPostCallback recepcionarLoteRpsSincronoOperationCompleted;
        private System.Threading.SendOrPostCallback consultarNfsePorFaixaOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;

        public IssWebWS() {
            this.Url = global::Sydavia.Properties.Settings.Default.Sydavia_br_gov_sp_inubiapaulista_nfse_IssWebWS;
            if (this.IsLocalFileSystemWebService(this.Url)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if (this.IsLocalFileSystemWebService(base.Url)
                            && !this.useDefaultCredentialsSetExplicitly
                            && !this.IsLocalFileSystemWebService(value)) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public event consultarNfseServicoTomadoCompletedEventHandler consultarNfseServicoTomadoCompleted;
        public event consultarNfsePorRpsCompletedEventHandler consultarNfsePorRpsCompleted;
        public event recepcionarLoteRpsCompletedEventHandler recepcionarLoteRpsCompleted;
        public event consultarNfseServicoPrestadoCompletedEventHandler consultarNfseServicoPrestadoCompleted;
        public event gerarNfseCompletedEventHandler gerarNfseCompleted;
        public event cancelarNfseCompletedEventHandler cancelarNfseCompleted;
        public event substituirNfseCompletedEventHandler substituirNfseCompleted;
        public event consultarLoteRpsCompletedEventHandler consultarLoteRpsCompleted;
        public event recepcionarLoteRpsSincronoCompletedEventHandler recepcionarLoteRpsSincronoCompleted;
        public event consultarNfsePorFaixaCompletedEventHandler consultarNfsePorFaixaCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethod("consultarNfseServicoTomado", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("ConsultarNfseServicoTomadoResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public ConsultarNfseServicoTomadoResposta consultarNfseServicoTomado([System.Xml.Serialization.XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] ConsultarNfseServicoTomadoEnvio ConsultarNfseServicoTomadoEnvio, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password) {
            object[] results = this.Invoke("consultarNfseServicoTomado", new object[] {
                        ConsultarNfseServicoTomadoEnvio,
                        username,
                        password});
            return ((ConsultarNfseServicoTomadoResposta)(results[0]));
        }

        public void consultarNfseServicoTomadoAsync(ConsultarNfseServicoTomadoEnvio ConsultarNfseServicoTomadoEnvio, string username, string password) {
            this.consultarNfseServicoTomadoAsync(ConsultarNfseServicoTomadoEnvio, username, password, null);
        }

        public void consultarNfseServicoTomadoAsync(ConsultarNfseServicoTomadoEnvio ConsultarNfseServicoTomadoEnvio, string username, string password, object userState) {
            if (this.consultarNfseServicoTomadoOperationCompleted == null) {
                this.consultarNfseServicoTomadoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconsultarNfseServicoTomadoOperationCompleted);
            }
            this.InvokeAsync("consultarNfseServicoTomado", new object[] {
                        ConsultarNfseServicoTomadoEnvio,
                        username,
                        password}, this.consultarNfseServicoTomadoOperationCompleted, userState);
        }

        private void OnconsultarNfseServicoTomadoOperationCompleted(object arg) {
            if (this.consultarNfseServicoTomadoCompleted != null) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.consultarNfseServicoTomadoCompleted(this, new consultarNfseServicoTomadoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("consultarNfsePorRps", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("ConsultarNfseRpsResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public ConsultarNfseRpsResposta consultarNfsePorRps([System.Xml.Serialization.XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] ConsultarNfseRpsEnvio ConsultarNfseRpsEnvio, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password) {
            object[] results = this.Invoke("consultarNfsePorRps", new object[] {
                        ConsultarNfseRpsEnvio,
                        username,
                        password});
            return ((ConsultarNfseRpsResposta)(results[0]));
        }

        public void consultarNfsePorRpsAsync(ConsultarNfseRpsEnvio ConsultarNfseRpsEnvio, string username, string password) {
            this.consultarNfsePorRpsAsync(ConsultarNfseRpsEnvio, username, password, null);
        }

        public void consultarNfsePorRpsAsync(ConsultarNfseRpsEnvio ConsultarNfseRpsEnvio, string username, string password, object userState) {
            if (this.consultarNfsePorRpsOperationCompleted == null) {
                this.consultarNfsePorRpsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconsultarNfsePorRpsOperationCompleted);
            }
            this.InvokeAsync("consultarNfsePorRps", new object[] {
                        ConsultarNfseRpsEnvio,
                        username,
                        password}, this.consultarNfsePorRpsOperationCompleted, userState);
        }

        private void OnconsultarNfsePorRpsOperationCompleted(object arg) {
            if (this.consultarNfsePorRpsCompleted != null) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.consultarNfsePorRpsCompleted(this, new consultarNfsePorRpsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("recepcionarLoteRps", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("EnviarLoteRpsResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public EnviarLoteRpsResposta recepcionarLoteRps([System.Xml.Serialization.XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] EnviarLoteRpsEnvio EnviarLoteRpsEnvio, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password) {
            object[] results = this.Invoke("recepcionarLoteRps", new object[] {
                        EnviarLoteRpsEnvio,
                        username,
                        password});
            return ((EnviarLoteRpsResposta)(results[0]));
        }

        public void recepcionarLoteRpsAsync(EnviarLoteRpsEnvio EnviarLoteRpsEnvio, string username, string password) {
            this.recepcionarLoteRpsAsync(EnviarLoteRpsEnvio, username, password, null);
        }

        public void recepcionarLoteRpsAsync(EnviarLoteRpsEnvio EnviarLoteRpsEnvio, string username, string password, object userState) {
            if (this.recepcionarLoteRpsOperationCompleted == null) {
                this.recepcionarLoteRpsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrecepcionarLoteRpsOperationCompleted);
            }
            this.InvokeAsync("recepcionarLoteRps", new object[] {
                        EnviarLoteRpsEnvio,
                        username,
                        password}, this.recepcionarLoteRpsOperationCompleted, userState);
        }

        private void OnrecepcionarLoteRpsOperationCompleted(object arg) {
            if (this.recepcionarLoteRpsCompleted != null) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.recepcionarLoteRpsCompleted(this, new recepcionarLoteRpsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("consultarNfseServicoPrestado", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("ConsultarNfseServicoPrestadoResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public ConsultarNfseServicoPrestadoResposta consultarNfseServicoPrestado([System.Xml.Serialization.XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] ConsultarNfseServicoPrestadoEnvio ConsultarNfseServicoPrestadoEnvio, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password) {
            object[] results = this.Invoke("consultarNfseServicoPrestado", new object[] {
                        ConsultarNfseServicoPrestadoEnvio,
                        username,
                        password});
            return ((ConsultarNfseServicoPrestadoResposta)(results[0]));
        }

        public void consultarNfseServicoPrestadoAsync(ConsultarNfseServicoPrestadoEnvio ConsultarNfseServicoPrestadoEnvio, string username, string password) {
            this.consultarNfseServicoPrestadoAsync(ConsultarNfseServicoPrestadoEnvio, username, password, null);
        }

        public void consultarNfseServicoPrestadoAsync(ConsultarNfseServicoPrestadoEnvio ConsultarNfseServicoPrestadoEnvio, string username, string password, object userState) {
            if (this.consultarNfseServicoPrestadoOperationCompleted == null) {
                this.consultarNfseServicoPrestadoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconsultarNfseServicoPrestadoOperationCompleted);
            }
            this.InvokeAsync("consultarNfseServicoPrestado", new object[] {
                        ConsultarNfseServicoPrestadoEnvio,
                        username,
                        password}, this.consultarNfseServicoPrestadoOperationCompleted, userState);
        }

        private void OnconsultarNfseServicoPrestadoOperationCompleted(object arg) {
            if (this.consultarNfseServicoPrestadoCompleted != null) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.consultarNfseServicoPrestadoCompleted(this, new consultarNfseServicoPrestadoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("gerarNfse", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("GerarNfseResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public GerarNfseResposta gerarNfse([System.Xml.Serialization.XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] GerarNfseEnvio GerarNfseEnvio, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password) {
            object[] results = this.Invoke("gerarNfse", new object[] {
                        GerarNfseEnvio,
                        username,
                        password});
            return ((GerarNfseResposta)(results[0]));
        }

        public void gerarNfseAsync(GerarNfseEnvio GerarNfseEnvio, string username, string password) {
            this.gerarNfseAsync(GerarNfseEnvio, username, password, null);
        }

        public void gerarNfseAsync(GerarNfseEnvio GerarNfseEnvio, string username, string password, object userState) {
            if (this.gerarNfseOperationCompleted == null) {
                this.gerarNfseOperationCompleted = new System.Threading.SendOrPostCallback(this.OngerarNfseOperationCompleted);
            }
            this.InvokeAsync("gerarNfse", new object[] {
                        GerarNfseEnvio,
                        username,
                        password}, this.gerarNfseOperationCompleted, userState);
        }

        private void OngerarNfseOperationCompleted(object arg) {
            if (this.gerarNfseCompleted != null) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.gerarNfseCompleted(this, new gerarNfseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("cancelarNfse", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("CancelarNfseResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public CancelarNfseResposta cancelarNfse([System.Xml.Serialization.XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] CancelarNfseEnvio CancelarNfseEnvio, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password) {
            object[] results = this.Invoke("cancelarNfse", new object[] {
                        CancelarNfseEnvio,
                        username,
                        password});
            return ((CancelarNfseResposta)(results[0]));
        }

        public void cancelarNfseAsync(CancelarNfseEnvio CancelarNfseEnvio, string username, string password) {
            this.cancelarNfseAsync(CancelarNfseEnvio, username, password, null);
        }

        public void cancelarNfseAsync(CancelarNfseEnvio CancelarNfseEnvio, string username, string password, object userState) {
            if (this.cancelarNfseOperationCompleted == null) {
                this.cancelarNfseOperationCompleted = new System.Threading.SendOrPostCallback(this.OncancelarNfseOperationCompleted);
            }
            this.InvokeAsync("cancelarNfse", new object[] {
                        CancelarNfseEnvio,
                        username,
                        password}, this.cancelarNfseOperationCompleted, userState);
        }

        private void OncancelarNfseOperationCompleted(object arg) {
            if (this.cancelarNfseCompleted != null) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cancelarNfseCompleted(this, new cancelarNfseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("substituirNfse", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("SubstituirNfseResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public SubstituirNfseResposta substituirNfse([System.Xml.Serialization.XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] SubstituirNfseEnvio SubstituirNfseEnvio, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password) {
            object[] results = this.Invoke("substituirNfse", new object[] {
                        SubstituirNfseEnvio,
                        username,
                        password});
            return ((SubstituirNfseResposta)(results[0]));
        }

        public void substituirNfseAsync(SubstituirNfseEnvio SubstituirNfseEnvio, string username, string password) {
            this.substituirNfseAsync(SubstituirNfseEnvio, username, password, null);
        }

        public void substituirNfseAsync(SubstituirNfseEnvio SubstituirNfseEnvio, string username, string password, object userState) {
            if (this.substituirNfseOperationCompleted == null) {
                this.substituirNfseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsubstituirNfseOperationCompleted);
            }
            this.InvokeAsync("substituirNfse", new object[] {
                        SubstituirNfseEnvio,
                        username,
                        password}, this.substituirNfseOperationCompleted, userState);
        }

        private void OnsubstituirNfseOperationCompleted(object arg) {
            if (this.substituirNfseCompleted != null) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.substituirNfseCompleted(this, new substituirNfseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("consultarLoteRps", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("ConsultarLoteRpsResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public ConsultarLoteRpsResposta consultarLoteRps([System.Xml.Serialization.XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password) {
            object[] results = this.Invoke("consultarLoteRps", new object[] {
                        ConsultarLoteRpsEnvio,
                        username,
                        password});
            return ((ConsultarLoteRpsResposta)(results[0]));
        }

        public void consultarLoteRpsAsync(ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio, string username, string password) {
            this.consultarLoteRpsAsync(ConsultarLoteRpsEnvio, username, password, null);
        }

        public void consultarLoteRpsAsync(ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio, string username, string password, object userState) {
            if (this.consultarLoteRpsOperationCompleted == null) {
                this.consultarLoteRpsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconsultarLoteRpsOperationCompleted);
            }
            this.InvokeAsync("consultarLoteRps", new object[] {
                        ConsultarLoteRpsEnvio,
                        username,
                        password}, this.consultarLoteRpsOperationCompleted, userState);
        }

        private void OnconsultarLoteRpsOperationCompleted(object arg) {
            if (this.consultarLoteRpsCompleted != null) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.consultarLoteRpsCompleted(this, new consultarLoteRpsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("recepcionarLoteRpsSincrono", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("EnviarLoteRpsSincronoResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public EnviarLoteRpsSincronoResposta recepcionarLoteRpsSincrono([System.Xml.Serialization.XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] EnviarLoteRpsSincronoEnvio EnviarLoteRpsSincronoEnvio, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password) {
            object[] results = this.Invoke("recepcionarLoteRpsSincrono", new object[] {
                        EnviarLoteRpsSincronoEnvio,
                        username,
                        password});
            return ((EnviarLoteRpsSincronoResposta)(results[0]));
        }

        public void recepcionarLoteRpsSincronoAsync(EnviarLoteRpsSincronoEnvio EnviarLoteRpsSincronoEnvio, string username, string password) {
            this.recepcionarLoteRpsSincronoAsync(EnviarLoteRpsSincronoEnvio, username, password, null);
        }

        public void recepcionarLoteRpsSincronoAsync(EnviarLoteRpsSincronoEnvio EnviarLoteRpsSincronoEnvio, string username, string password, object userState) {
            if (this.recepcionarLoteRpsSincronoOperationCompleted == null) {
                this.recepcionarLoteRpsSincronoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnrecepcionarLoteRpsSincronoOperationCompleted);
            }
            this.InvokeAsync("recepcionarLoteRpsSincrono", new object[] {
                        EnviarLoteRpsSincronoEnvio,
                        username,
                        password}, this.recepcionarLoteRpsSincronoOperationCompleted, userState);
        }

        private void OnrecepcionarLoteRpsSincronoOperationCompleted(object arg) {
            if (this.recepcionarLoteRpsSincronoCompleted != null) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.recepcionarLoteRpsSincronoCompleted(this, new recepcionarLoteRpsSincronoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("consultarNfsePorFaixa", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement("ConsultarNfseFaixaResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public ConsultarNfseFaixaResposta consultarNfsePorFaixa([System.Xml.Serialization.XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] ConsultarNfseFaixaEnvio ConsultarNfseFaixaEnvio, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password) {
            object[] results = this.Invoke("consultarNfsePorFaixa", new object[] {
                        ConsultarNfseFaixaEnvio,
                        username,
                        password});
            return ((ConsultarNfseFaixaResposta)(results[0]));
        }

        public void consultarNfsePorFaixaAsync(ConsultarNfseFaixaEnvio ConsultarNfseFaixaEnvio, string username, string password) {
            this.consultarNfsePorFaixaAsync(ConsultarNfseFaixaEnvio, username, password, null);
        }

        public void consultarNfsePorFaixaAsync(ConsultarNfseFaixaEnvio ConsultarNfseFaixaEnvio, string username, string password, object userState) {
            if (this.consultarNfsePorFaixaOperationCompleted == null) {
                this.consultarNfsePorFaixaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconsultarNfsePorFaixaOperationCompleted);
            }
            this.InvokeAsync("consultarNfsePorFaixa", new object[] {
                        ConsultarNfseFaixaEnvio,
                        username,
                        password}, this.consultarNfsePorFaixaOperationCompleted, userState);
        }

        private void OnconsultarNfsePorFaixaOperationCompleted(object arg) {
            if (this.consultarNfsePorFaixaCompleted != null) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.consultarNfsePorFaixaCompleted(this, new consultarNfsePorFaixaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        private bool IsLocalFileSystemWebService(string url) {
            if ((url == null)
                        || (url == string.Empty)) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if ((wsUri.Port >= 1024)
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0)) {
                return true;
            }
            return false;
        }
    }
}
