/*
 * Carries the outcome of each asynchronous service operation to its completion handler, with one
 * event-args class per operation. Each class holds the reply in an object array and exposes it as
 * a typed Result. Every class follows the same path: the constructor stores the array and passes
 * the error, cancel flag and caller token to AsyncCompletedEventArgs. The Result getter first
 * rethrows any failure or cancellation, then casts the array's first element to that operation's
 * response type. No state is shared between instances, and a handler should check Error or
 * Cancelled before reading Result.
 */
namespace Sydavia.br.gov.sp.fentelin.nfse {
    using System;
    using Sydavia.br.gov.sp.obravio.nfse;


    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class consultarNfseServicoTomadoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw reply values; only index 0 is ever read, so any further entries are ignored.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal, so only code in this assembly creates these; the base class keeps exception as
        /// Error, cancelled as Cancelled and userState as UserState for the handler.
        /// </summary>
        internal consultarNfseServicoTomadoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // The array is kept by reference, not copied, so later changes to its contents by the
            // creator show up in Result.
            this.results = results;
        }
        
        /// <remarks/>
        public ConsultarNfseServicoTomadoResposta Result {
            get {
                // Throws TargetInvocationException wrapping Error when the call failed, or
                // InvalidOperationException when it was cancelled, so the cast below is reached
                // only on success.
                this.RaiseExceptionIfNecessary();
                // A null results array gives NullReferenceException, an empty one
                // IndexOutOfRangeException, and a first element of another type
                // InvalidCastException; a null first element is returned as null.
                return ((ConsultarNfseServicoTomadoResposta)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class consultarNfsePorRpsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal consultarNfsePorRpsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ConsultarNfseRpsResposta Result {
            get {
                // Reading Result on a cancelled call throws here even if results already holds a
                // value, so check Cancelled first.
                this.RaiseExceptionIfNecessary();
                // Example: with results = { reply }, Error null and Cancelled false, this returns
                // reply cast to ConsultarNfseRpsResposta.
                return ((ConsultarNfseRpsResposta)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class recepcionarLoteRpsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        /// <summary>
        /// userState is returned unchanged as UserState, which lets a handler tell apart several
        /// outstanding calls of this same operation.
        /// </summary>
        internal recepcionarLoteRpsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public EnviarLoteRpsResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Only the first element is cast to EnviarLoteRpsResposta; the getter does no
                // other checking of the reply's content.
                return ((EnviarLoteRpsResposta)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class consultarNfseServicoPrestadoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal consultarNfseServicoPrestadoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ConsultarNfseServicoPrestadoResposta Result {
            get {
                // Each read repeats the check and the cast; nothing is cached, so repeated reads
                // on success return the same element.
                this.RaiseExceptionIfNecessary();
                return ((ConsultarNfseServicoPrestadoResposta)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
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
                // A failed gerarNfse call never reaches this cast, because the check above throws
                // first.
                return ((GerarNfseResposta)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class cancelarNfseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal cancelarNfseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CancelarNfseResposta Result {
            get {
                // If Error holds an exception, this throws TargetInvocationException whose
                // InnerException is that exception, so handlers that catch must unwrap it.
                this.RaiseExceptionIfNecessary();
                // The reply at index 0 must be a CancelarNfseResposta or null; any other type
                // fails the cast.
                return ((CancelarNfseResposta)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class substituirNfseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal substituirNfseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public SubstituirNfseResposta Result {
            get {
                // The check runs before the index read, so a failure surfaces as the wrapped error
                // instead of an array or cast exception.
                this.RaiseExceptionIfNecessary();
                // Returns the first element typed as SubstituirNfseResposta.
                return ((SubstituirNfseResposta)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class consultarLoteRpsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal consultarLoteRpsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ConsultarLoteRpsResposta Result {
            get {
                // Cancellation is tested after the error, so a call that both failed and was
                // cancelled reports the failure.
                this.RaiseExceptionIfNecessary();
                // Returns the first element typed as ConsultarLoteRpsResposta.
                return ((ConsultarLoteRpsResposta)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class recepcionarLoteRpsSincronoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal recepcionarLoteRpsSincronoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public EnviarLoteRpsSincronoResposta Result {
            // This variant reports its reply as EnviarLoteRpsSincronoResposta, a type separate
            // from the one returned by recepcionarLoteRpsCompletedEventArgs.
            get {
                this.RaiseExceptionIfNecessary();
                return ((EnviarLoteRpsSincronoResposta)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class consultarNfsePorFaixaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        /// <summary>
        /// Same contract as the other constructors: the reply goes in results[0], and the remaining
        /// arguments go to the base class.
        /// </summary>
        internal consultarNfsePorFaixaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ConsultarNfseFaixaResposta Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Returns the first element typed as ConsultarNfseFaixaResposta; the error and
                // cancellation checks above have already passed.
                return ((ConsultarNfseFaixaResposta)(this.results[0]));
            }
        }
    }
}
