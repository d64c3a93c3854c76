using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml.Serialization;
using Sydavia.br.gov.sp.obravio.nfse;

namespace Sydavia.br.gov.sp.ubarana.nfse
{
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "IssWebWSSoapBinding", Namespace = "http://ws.issweb.sydavia.com.br/")]
    [GeneratedCode("System.Web.Services", "4.8.4084.0")]
    [DebuggerStepThrough]
    public class IssWebWS : SoapHttpClientProtocol
    {
        private SendOrPostCallback consultarNfseServicoTomadoOperationCompleted;

        private SendOrPostCallback consultarNfsePorRpsOperationCompleted;

        private SendOrPostCallback recepcionarLoteRpsOperationCompleted;

        private SendOrPostCallback consultarNfseServicoPrestadoOperationCompleted;

        private SendOrPostCallback gerarNfseOperationCompleted;

        private SendOrPostCallback cancelarNfseOperationCompleted;

        private SendOrPostCallback substituirNfseOperationCompleted;

        private SendOrPostCallback consultarLoteRpsOperationCompleted;

        private SendOrPostCallback recepcionarLoteRpsSincronoOperationCompleted;

        private SendOrPostCallback consultarNfsePorFaixaOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        public string Url
        {
            get
            {
                return base.Url;
            }
            set
            {
                if (IsLocalFileSystemWebService(base.Url) && !useDefaultCredentialsSetExplicitly && !IsLocalFileSystemWebService(value))
                {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials
        {
            get
            {
                return base.UseDefaultCredentials;
            }
            set
            {
                base.UseDefaultCredentials = value;
                useDefaultCredentialsSetExplicitly = true;
            }
        }

        public IssWebWS()
        {
            Url = Properties.Settings.Default.Sydavia_br_gov_sp_ubarana_nfse_IssWebWS;
            if (IsLocalFileSystemWebService(Url))
            {
                UseDefaultCredentials = true;
                useDefaultCredentialsSetExplicitly = false;
            }
            else
            {
                useDefaultCredentialsSetExplicitly = true;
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

        [SoapDocumentMethod("consultarNfseServicoTomado", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("ConsultarNfseServicoTomadoResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public ConsultarNfseServicoTomadoResposta consultarNfseServicoTomado([XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] ConsultarNfseServicoTomadoEnvio ConsultarNfseServicoTomadoEnvio, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password)
        {
            object[] array = Invoke("consultarNfseServicoTomado", new object[]
            {
                ConsultarNfseServicoTomadoEnvio,
                username,
                password
            });
            return (ConsultarNfseServicoTomadoResposta)array[0];
        }

        public void consultarNfseServicoTomadoAsync(ConsultarNfseServicoTomadoEnvio ConsultarNfseServicoTomadoEnvio, string username, string password)
        {
            consultarNfseServicoTomadoAsync(ConsultarNfseServicoTomadoEnvio, username, password, null);
        }

        public void consultarNfseServicoTomadoAsync(ConsultarNfseServicoTomadoEnvio ConsultarNfseServicoTomadoEnvio, string username, string password, object userState)
        {
            if (consultarNfseServicoTomadoOperationCompleted == null)
            {
                consultarNfseServicoTomadoOperationCompleted = OnconsultarNfseServicoTomadoOperationCompleted;
            }
            InvokeAsync("consultarNfseServicoTomado", new object[]
            {
                ConsultarNfseServicoTomadoEnvio,
                username,
                password
            }, consultarNfseServicoTomadoOperationCompleted, userState);
        }

        private void OnconsultarNfseServicoTomadoOperationCompleted(object arg)
        {
            if (this.consultarNfseServicoTomadoCompleted != null)
            {
                InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
                this.consultarNfseServicoTomadoCompleted(this, new consultarNfseServicoTomadoCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
            }
        }

        [SoapDocumentMethod("consultarNfsePorRps", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("ConsultarNfseRpsResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public ConsultarNfseRpsResposta consultarNfsePorRps([XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] ConsultarNfseRpsEnvio ConsultarNfseRpsEnvio, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password)
        {
            object[] array = Invoke("consultarNfsePorRps", new object[] { ConsultarNfseRpsEnvio, username, password });
            return (ConsultarNfseRpsResposta)array[0];
        }

        public void consultarNfsePorRpsAsync(ConsultarNfseRpsEnvio ConsultarNfseRpsEnvio, string username, string password)
        {
            this.consultarNfsePorRpsAsync(ConsultarNfseRpsEnvio, username, password, null);
        }

        public void consultarNfsePorRpsAsync(ConsultarNfseRpsEnvio ConsultarNfseRpsEnvio, string username, string password, object userState)
        {
            if (this.consultarNfsePorRpsOperationCompleted == null)
            {
                this.consultarNfsePorRpsOperationCompleted = new SendOrPostCallback(this.OnconsultarNfsePorRpsOperationCompleted);
            }
            this.InvokeAsync("consultarNfsePorRps", new object[3]
            {
                ConsultarNfseRpsEnvio,
                username,
                password
            }, this.consultarNfsePorRpsOperationCompleted, userState);
        }

        private void OnconsultarNfsePorRpsOperationCompleted(object arg)
        {
            if (this.consultarNfsePorRpsCompleted != null)
            {
                InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
                this.consultarNfsePorRpsCompleted(this, new consultarNfsePorRpsCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
            }
        }

        [SoapDocumentMethod("recepcionarLoteRps", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("EnviarLoteRpsResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public EnviarLoteRpsResposta recepcionarLoteRps([XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] EnviarLoteRpsEnvio EnviarLoteRpsEnvio, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password)
        {
            object[] array = Invoke("recepcionarLoteRps", new object[] { EnviarLoteRpsEnvio, username, password });
            return (EnviarLoteRpsResposta)array[0];
        }

        public void recepcionarLoteRpsAsync(EnviarLoteRpsEnvio EnviarLoteRpsEnvio, string username, string password)
        {
            recepcionarLoteRpsAsync(EnviarLoteRpsEnvio, username, password, null);
        }

        public void recepcionarLoteRpsAsync(EnviarLoteRpsEnvio EnviarLoteRpsEnvio, string username, string password, object userState)
        {
            if (recepcionarLoteRpsOperationCompleted == null)
            {
                recepcionarLoteRpsOperationCompleted = OnrecepcionarLoteRpsOperationCompleted;
            }
            InvokeAsync("recepcionarLoteRps", new object[3]
            {
                EnviarLoteRpsEnvio,
                username,
                password
            }, recepcionarLoteRpsOperationCompleted, userState);
        }

        private void OnrecepcionarLoteRpsOperationCompleted(object arg)
        {
            if (this.recepcionarLoteRpsCompleted != null)
            {
                InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
                this.recepcionarLoteRpsCompleted(this, new recepcionarLoteRpsCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
            }
        }

        [SoapDocumentMethod("consultarNfseServicoPrestado", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("ConsultarNfseServicoPrestadoResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public ConsultarNfseServicoPrestadoResposta consultarNfseServicoPrestado([XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] ConsultarNfseServicoPrestadoEnvio ConsultarNfseServicoPrestadoEnvio, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password)
        {
            object[] array = Invoke("consultarNfseServicoPrestado", new object[]
            {
                ConsultarNfseServicoPrestadoEnvio,
                username,
                password
            });
            return (ConsultarNfseServicoPrestadoResposta)array[0];
        }

        public void consultarNfseServicoPrestadoAsync(ConsultarNfseServicoPrestadoEnvio ConsultarNfseServicoPrestadoEnvio, string username, string password)
        {
            consultarNfseServicoPrestadoAsync(ConsultarNfseServicoPrestadoEnvio, username, password, null);
        }

        public void consultarNfseServicoPrestadoAsync(ConsultarNfseServicoPrestadoEnvio ConsultarNfseServicoPrestadoEnvio, string username, string password, object userState)
        {
            if (consultarNfseServicoPrestadoOperationCompleted == null)
            {
                consultarNfseServicoPrestadoOperationCompleted = OnconsultarNfseServicoPrestadoOperationCompleted;
            }
            InvokeAsync("consultarNfseServicoPrestado", new object[]
            {
                ConsultarNfseServicoPrestadoEnvio,
                username,
                password
            }, consultarNfseServicoPrestadoOperationCompleted, userState);
        }

        private void OnconsultarNfseServicoPrestadoOperationCompleted(object arg)
        {
            if (this.consultarNfseServicoPrestadoCompleted != null)
            {
                InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
                this.consultarNfseServicoPrestadoCompleted(this, new consultarNfseServicoPrestadoCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
            }
        }

        [SoapDocumentMethod("gerarNfse", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("GerarNfseResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public GerarNfseResposta gerarNfse([XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] GerarNfseEnvio GerarNfseEnvio, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password)
        {
            object[] array = Invoke("gerarNfse", new object[] { GerarNfseEnvio, username, password });
            return (GerarNfseResposta)array[0];
        }

        public void gerarNfseAsync(GerarNfseEnvio GerarNfseEnvio, string username, string password)
        {
            gerarNfseAsync(GerarNfseEnvio, username, password, null);
        }

        public void gerarNfseAsync(GerarNfseEnvio GerarNfseEnvio, string username, string password, object userState)
        {
            if (gerarNfseOperationCompleted == null)
            {
                gerarNfseOperationCompleted = OngerarNfseOperationCompleted;
            }
            InvokeAsync("gerarNfse", new object[3]
            {
                GerarNfseEnvio,
                username,
                password
            }, gerarNfseOperationCompleted, userState);
        }

        private void OngerarNfseOperationCompleted(object arg)
        {
            if (this.gerarNfseCompleted != null)
            {
                InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
                this.gerarNfseCompleted(this, new gerarNfseCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
            }
        }

        [SoapDocumentMethod("cancelarNfse", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("CancelarNfseResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public CancelarNfseResposta cancelarNfse([XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] CancelarNfseEnvio CancelarNfseEnvio, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password)
        {
            object[] array = Invoke("cancelarNfse", new object[] { CancelarNfseEnvio, username, password });
            return (CancelarNfseResposta)array[0];
        }

        public void cancelarNfseAsync(CancelarNfseEnvio CancelarNfseEnvio, string username, string password)
        {
            cancelarNfseAsync(CancelarNfseEnvio, username, password, null);
        }

        public void cancelarNfseAsync(CancelarNfseEnvio CancelarNfseEnvio, string username, string password, object userState)
        {
            if (cancelarNfseOperationCompleted == null)
            {
                cancelarNfseOperationCompleted = OncancelarNfseOperationCompleted;
            }
            InvokeAsync("cancelarNfse", new object[3]
            {
                CancelarNfseEnvio,
                username,
                password
            }, cancelarNfseOperationCompleted, userState);
        }

        private void OncancelarNfseOperationCompleted(object arg)
        {
            if (this.cancelarNfseCompleted != null)
            {
                InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
                this.cancelarNfseCompleted(this, new cancelarNfseCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
            }
        }

        [SoapDocumentMethod("substituirNfse", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("SubstituirNfseResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public SubstituirNfseResposta substituirNfse([XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] SubstituirNfseEnvio SubstituirNfseEnvio, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password)
        {
            object[] array = Invoke("substituirNfse", new object[] { SubstituirNfseEnvio, username, password });
            return (SubstituirNfseResposta)array[0];
        }

        public void substituirNfseAsync(SubstituirNfseEnvio SubstituirNfseEnvio, string username, string password)
        {
            substituirNfseAsync(SubstituirNfseEnvio, username, password, null);
        }

        public void substituirNfseAsync(SubstituirNfseEnvio SubstituirNfseEnvio, string username, string password, object userState)
        {
            if (substituirNfseOperationCompleted == null)
            {
                substituirNfseOperationCompleted = OnsubstituirNfseOperationCompleted;
            }
            InvokeAsync("substituirNfse", new object[3]
            {
                SubstituirNfseEnvio,
                username,
                password
            }, substituirNfseOperationCompleted, userState);
        }

        private void OnsubstituirNfseOperationCompleted(object arg)
        {
            if (this.substituirNfseCompleted != null)
            {
                InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
                this.substituirNfseCompleted(this, new substituirNfseCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
            }
        }

        [SoapDocumentMethod("consultarLoteRps", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("ConsultarLoteRpsResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public ConsultarLoteRpsResposta consultarLoteRps([XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password)
        {
            object[] array = Invoke("consultarLoteRps", new object[] { ConsultarLoteRpsEnvio, username, password });
            return (ConsultarLoteRpsResposta)array[0];
        }

        public void consultarLoteRpsAsync(ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio, string username, string password)
        {
            consultarLoteRpsAsync(ConsultarLoteRpsEnvio, username, password, null);
        }

        public void consultarLoteRpsAsync(ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio, string username, string password, object userState)
        {
            if (consultarLoteRpsOperationCompleted == null)
            {
                consultarLoteRpsOperationCompleted = OnconsultarLoteRpsOperationCompleted;
            }
            InvokeAsync("consultarLoteRps", new object[3]
            {
                ConsultarLoteRpsEnvio,
                username,
                password
            }, consultarLoteRpsOperationCompleted, userState);
        }

        private void OnconsultarLoteRpsOperationCompleted(object arg)
        {
            if (this.consultarLoteRpsCompleted != null)
            {
                InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
                this.consultarLoteRpsCompleted(this, new consultarLoteRpsCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
            }
        }

        [SoapDocumentMethod("recepcionarLoteRpsSincrono", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("EnviarLoteRpsSincronoResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public EnviarLoteRpsSincronoResposta recepcionarLoteRpsSincrono([XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] EnviarLoteRpsSincronoEnvio EnviarLoteRpsSincronoEnvio, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password)
        {
            object[] array = Invoke("recepcionarLoteRpsSincrono", new object[]
            {
                EnviarLoteRpsSincronoEnvio,
                username,
                password
            });
            return (EnviarLoteRpsSincronoResposta)array[0];
        }

        public void recepcionarLoteRpsSincronoAsync(EnviarLoteRpsSincronoEnvio EnviarLoteRpsSincronoEnvio, string username, string password)
        {
            recepcionarLoteRpsSincronoAsync(EnviarLoteRpsSincronoEnvio, username, password, null);
        }

        public void recepcionarLoteRpsSincronoAsync(EnviarLoteRpsSincronoEnvio EnviarLoteRpsSincronoEnvio, string username, string password, object userState)
        {
            if (recepcionarLoteRpsSincronoOperationCompleted == null)
            {
                recepcionarLoteRpsSincronoOperationCompleted = OnrecepcionarLoteRpsSincronoOperationCompleted;
            }
            InvokeAsync("recepcionarLoteRpsSincrono", new object[3]
            {
                EnviarLoteRpsSincronoEnvio,
                username,
                password
            }, recepcionarLoteRpsSincronoOperationCompleted, userState);
        }

        private void OnrecepcionarLoteRpsSincronoOperationCompleted(object arg)
        {
            if (this.recepcionarLoteRpsSincronoCompleted != null)
            {
                InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
                this.recepcionarLoteRpsSincronoCompleted(this, new recepcionarLoteRpsSincronoCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
            }
        }

        [SoapDocumentMethod("consultarNfsePorFaixa", RequestNamespace = "http://ws.issweb.sydavia.com.br/", ResponseNamespace = "http://ws.issweb.sydavia.com.br/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("ConsultarNfseFaixaResposta", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public ConsultarNfseFaixaResposta consultarNfsePorFaixa([XmlElement(Namespace = "http://www.abrasf.org.br/nfse.xsd")] ConsultarNfseFaixaEnvio ConsultarNfseFaixaEnvio, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string password)
        {
            object[] array = Invoke("consultarNfsePorFaixa", new object[] { ConsultarNfseFaixaEnvio, username, password });
            return (ConsultarNfseFaixaResposta)array[0];
        }

        public void consultarNfsePorFaixaAsync(ConsultarNfseFaixaEnvio ConsultarNfseFaixaEnvio, string username, string password)
        {
            consultarNfsePorFaixaAsync(ConsultarNfseFaixaEnvio, username, password, null);
        }

        public void consultarNfsePorFaixaAsync(ConsultarNfseFaixaEnvio ConsultarNfseFaixaEnvio, string username, string password, object userState)
        {
            if (consultarNfsePorFaixaOperationCompleted == null)
            {
                consultarNfsePorFaixaOperationCompleted = OnconsultarNfsePorFaixaOperationCompleted;
            }
            InvokeAsync("consultarNfsePorFaixa", new object[3]
            {
                ConsultarNfseFaixaEnvio,
                username,
                password
            }, consultarNfsePorFaixaOperationCompleted, userState);
        }

        private void OnconsultarNfsePorFaixaOperationCompleted(object arg)
        {
            if (this.consultarNfsePorFaixaCompleted != null)
            {
                InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
                this.consultarNfsePorFaixaCompleted(this, new consultarNfsePorFaixaCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }

        private bool IsLocalFileSystemWebService(string url)
        {
            if (url == null || url == string.Empty)
            {
                return false;
            }
            Uri uri = new Uri(url);
            if (uri.Port >= 1024 && string.Compare(uri.Host, "localHost", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    public class ConsultarNfseServicoTomadoEnvio
    {
        private tcIdentificacaoConsulente consulenteField;

        private string numeroNfseField;

        private ConsultarNfseServicoTomadoEnvioPeriodoEmissao periodoEmissaoField;

        private ConsultarNfseServicoTomadoEnvioPeriodoCompetencia periodoCompetenciaField;

        private tcIdentificacaoPrestador prestadorField;

        private tcIdentificacaoTomador tomadorField;

        private tcIdentificacaoIntermediario intermediarioField;

        private int paginaField;

        public tcIdentificacaoConsulente Consulente
        {
            get
            {
                return consulenteField;
            }
            set
            {
                consulenteField = value;
            }
        }

        [XmlElement(DataType = "integer")]
        public string NumeroNfse
        {
            get
            {
                return numeroNfseField;
            }
            set
            {
                numeroNfseField = value;
            }
        }

        public ConsultarNfseServicoTomadoEnvioPeriodoEmissao PeriodoEmissao
        {
            get
            {
                return periodoEmissaoField;
            }
            set
            {
                periodoEmissaoField = value;
            }
        }

        public ConsultarNfseServicoTomadoEnvioPeriodoCompetencia PeriodoCompetencia
        {
            get
            {
                return periodoCompetenciaField;
            }
            set
            {
                periodoCompetenciaField = value;
            }
        }

        public tcIdentificacaoPrestador Prestador
        {
            get
            {
                return prestadorField;
            }
            set
            {
                prestadorField = value;
            }
        }

        public tcIdentificacaoTomador Tomador
        {
            get
            {
                return tomadorField;
            }
            set
            {
                tomadorField = value;
            }
        }

        public tcIdentificacaoIntermediario Intermediario
        {
            get
            {
                return intermediarioField;
            }
            set
            {
                intermediarioField = value;
            }
        }

        public int Pagina
        {
            get
            {
                return paginaField;
            }
            set
            {
                paginaField = value;
            }
        }
    }

    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    [DesignerCategory("code")]
    public class tcIdentificacaoConsulente
    {
        private tcCpfCnpj cpfCnpjField;

        private string inscricaoMunicipalField;

        public tcCpfCnpj CpfCnpj
        {
            get
            {
                return cpfCnpjField;
            }
            set
            {
                cpfCnpjField = value;
            }
        }

        public string InscricaoMunicipal
        {
            get
            {
                return inscricaoMunicipalField;
            }
            set
            {
                inscricaoMunicipalField = value;
            }
        }
    }
}
