using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Sydavia.br.gov.sp.obravio.nfse
{
    /// <remarks/>
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class consultarNfseServicoTomadoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal consultarNfseServicoTomadoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Sydavia.br.gov.sp.obravio.nfse.ConsultarNfseServicoTomadoResposta Result {
            get {
                RaiseExceptionIfNecessary();
                return ((Sydavia.br.gov.sp.obravio.nfse.ConsultarNfseServicoTomadoResposta)(this.results[0]));
            }
        }
    }
    /// <remarks/>
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class consultarNfsePorRpsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal consultarNfsePorRpsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Sydavia.br.gov.sp.obravio.nfse.ConsultarNfseRpsResposta Result {
            get {
                RaiseExceptionIfNecessary();
                return ((Sydavia.br.gov.sp.obravio.nfse.ConsultarNfseRpsResposta)(this.results[0]));
            }
        }
    }
    /// <remarks/>
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class recepcionarLoteRpsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal recepcionarLoteRpsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Sydavia.br.gov.sp.obravio.nfse.EnviarLoteRpsResposta Result {
            get {
                RaiseExceptionIfNecessary();
                return ((Sydavia.br.gov.sp.obravio.nfse.EnviarLoteRpsResposta)(this.results[0]));
            }
        }
    }
    /// <remarks/>
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class consultarNfseServicoPrestadoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal consultarNfseServicoPrestadoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Sydavia.br.gov.sp.obravio.nfse.ConsultarNfseServicoPrestadoResposta Result {
            get {
                RaiseExceptionIfNecessary();
                return ((Sydavia.br.gov.sp.obravio.nfse.ConsultarNfseServicoPrestadoResposta)(this.results[0]));
            }
        }
    }
    /// <remarks/>
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class gerarNfseCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal gerarNfseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Sydavia.br.gov.sp.obravio.nfse.GerarNfseResposta Result {
            get {
                RaiseExceptionIfNecessary();
                return ((Sydavia.br.gov.sp.obravio.nfse.GerarNfseResposta)(this.results[0]));
            }
        }
    }
    /// <remarks/>
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class cancelarNfseCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal cancelarNfseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Sydavia.br.gov.sp.obravio.nfse.CancelarNfseResposta Result {
            get {
                RaiseExceptionIfNecessary();
                return ((Sydavia.br.gov.sp.obravio.nfse.CancelarNfseResposta)(this.results[0]));
            }
        }
    }
    /// <remarks/>
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class substituirNfseCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal substituirNfseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Sydavia.br.gov.sp.obravio.nfse.SubstituirNfseResposta Result {
            get {
                RaiseExceptionIfNecessary();
                return ((Sydavia.br.gov.sp.obravio.nfse.SubstituirNfseResposta)(this.results[0]));
            }
        }
    }
    /// <remarks/>
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class consultarLoteRpsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal consultarLoteRpsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Sydavia.br.gov.sp.obravio.nfse.ConsultarLoteRpsResposta Result {
            get {
                RaiseExceptionIfNecessary();
                return ((Sydavia.br.gov.sp.obravio.nfse.ConsultarLoteRpsResposta)(this.results[0]));
            }
        }
    }
    /// <remarks/>
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class recepcionarLoteRpsSincronoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal recepcionarLoteRpsSincronoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Sydavia.br.gov.sp.obravio.nfse.EnviarLoteRpsSincronoResposta Result {
            get {
                RaiseExceptionIfNecessary();
                return ((Sydavia.br.gov.sp.obravio.nfse.EnviarLoteRpsSincronoResposta)(this.results[0]));
            }
        }
    }
    /// <remarks/>
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class consultarNfsePorFaixaCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        internal consultarNfsePorFaixaCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Sydavia.br.gov.sp.obravio.nfse.ConsultarNfseFaixaResposta Result {
            get {
                RaiseExceptionIfNecessary();
                return ((Sydavia.br.gov.sp.obravio.nfse.ConsultarNfseFaixaResposta)(this.results[0]));
            }
        }
    }
}
