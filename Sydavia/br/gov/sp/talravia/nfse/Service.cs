using System.Xml.Serialization;
using System;
using System.Diagnostics;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.CodeDom.Compiler;
using Sydavia.br.gov.sp.obravio.nfse;

namespace Sydavia.br.gov.sp.talravia.nfse {

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class consultarNfseServicoTomadoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal consultarNfseServicoTomadoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ConsultarNfseServicoTomadoResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ConsultarNfseServicoTomadoResposta)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class consultarNfsePorRpsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal consultarNfsePorRpsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ConsultarNfseRpsResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ConsultarNfseRpsResposta)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class recepcionarLoteRpsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal recepcionarLoteRpsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public EnviarLoteRpsResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((EnviarLoteRpsResposta)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class consultarNfseServicoPrestadoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal consultarNfseServicoPrestadoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ConsultarNfseServicoPrestadoResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ConsultarNfseServicoPrestadoResposta)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class gerarNfseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal gerarNfseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public GerarNfseResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GerarNfseResposta)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class cancelarNfseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal cancelarNfseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public CancelarNfseResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CancelarNfseResposta)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class substituirNfseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal substituirNfseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public SubstituirNfseResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SubstituirNfseResposta)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class consultarLoteRpsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal consultarLoteRpsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ConsultarLoteRpsResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ConsultarLoteRpsResposta)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class recepcionarLoteRpsSincronoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal recepcionarLoteRpsSincronoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public EnviarLoteRpsSincronoResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((EnviarLoteRpsSincronoResposta)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class consultarNfsePorFaixaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal consultarNfsePorFaixaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ConsultarNfseFaixaResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ConsultarNfseFaixaResposta)(this.results[0]));
            }
        }
    }
}
