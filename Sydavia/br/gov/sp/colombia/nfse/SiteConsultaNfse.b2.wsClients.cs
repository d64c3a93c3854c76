using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Sydavia.br.gov.sp.obravio.nfse;

namespace Sydavia.br.gov.sp.colombia.nfse
{
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class consultarNfseServicoTomadoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal consultarNfseServicoTomadoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ConsultarNfseServicoTomadoResposta Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (ConsultarNfseServicoTomadoResposta)this.results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class consultarNfsePorRpsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal consultarNfsePorRpsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ConsultarNfseRpsResposta Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (ConsultarNfseRpsResposta)this.results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class recepcionarLoteRpsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal recepcionarLoteRpsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public EnviarLoteRpsResposta Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (EnviarLoteRpsResposta)this.results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class consultarNfseServicoPrestadoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal consultarNfseServicoPrestadoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ConsultarNfseServicoPrestadoResposta Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (ConsultarNfseServicoPrestadoResposta)this.results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class gerarNfseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal gerarNfseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public GerarNfseResposta Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (GerarNfseResposta)this.results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class cancelarNfseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal cancelarNfseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public CancelarNfseResposta Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (CancelarNfseResposta)this.results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class substituirNfseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal substituirNfseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SubstituirNfseResposta Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SubstituirNfseResposta)this.results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class consultarLoteRpsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal consultarLoteRpsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ConsultarLoteRpsResposta Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (ConsultarLoteRpsResposta)this.results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class recepcionarLoteRpsSincronoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal recepcionarLoteRpsSincronoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public EnviarLoteRpsSincronoResposta Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (EnviarLoteRpsSincronoResposta)this.results[0];
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class consultarNfsePorFaixaCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal consultarNfsePorFaixaCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ConsultarNfseFaixaResposta Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (ConsultarNfseFaixaResposta)this.results[0];
            }
        }
    }
}
