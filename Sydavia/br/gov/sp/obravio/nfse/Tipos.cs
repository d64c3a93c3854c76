/*
 * Maps the ABRASF gerarNfse request and reply onto classes for XmlSerializer, all in the nfse.xsd
 * namespace. It also declares the completion delegates and the placeholder classes that the
 * service types refer to. The request wraps a ready XmlElement. The reply is read into the chain
 * GerarNfseResposta, ListaNfse, CompNfse, Nfse and InfNfse, next to an array of return messages.
 */
using System.Xml;
using System.Xml.Serialization;

// The types and delegates of the IssWeb web reference that its split pieces lack, declared once:
// the proxies (inubiapaulista, ubarana) and the event-args (belletix, colombia, dranoza,
// fentelin, obravio, talravia) reach them with a using line. Only what the city connector uses
// has members: the request's Rps element (kept as signed) and the reply's content.
namespace Sydavia.br.gov.sp.obravio.nfse
{
    /// <summary>
    /// Each delegate has the sender-and-event-args shape of a completion event; nothing in this
    /// namespace raises them.
    /// </summary>
    public delegate void consultarNfseServicoTomadoCompletedEventHandler(object sender, consultarNfseServicoTomadoCompletedEventArgs e);
    public delegate void consultarNfsePorRpsCompletedEventHandler(object sender, consultarNfsePorRpsCompletedEventArgs e);
    public delegate void recepcionarLoteRpsCompletedEventHandler(object sender, recepcionarLoteRpsCompletedEventArgs e);
    public delegate void consultarNfseServicoPrestadoCompletedEventHandler(object sender, consultarNfseServicoPrestadoCompletedEventArgs e);
    public delegate void gerarNfseCompletedEventHandler(object sender, gerarNfseCompletedEventArgs e);
    public delegate void cancelarNfseCompletedEventHandler(object sender, cancelarNfseCompletedEventArgs e);
    public delegate void substituirNfseCompletedEventHandler(object sender, substituirNfseCompletedEventArgs e);
    public delegate void consultarLoteRpsCompletedEventHandler(object sender, consultarLoteRpsCompletedEventArgs e);
    public delegate void recepcionarLoteRpsSincronoCompletedEventHandler(object sender, recepcionarLoteRpsSincronoCompletedEventArgs e);
    public delegate void consultarNfsePorFaixaCompletedEventHandler(object sender, consultarNfsePorFaixaCompletedEventArgs e);

    /// <summary>
    /// AnonymousType matches a schema element whose type is declared inline. The root name defaults
    /// to the class name, GerarNfseEnvio.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    [XmlRoot(Namespace = "http://www.abrasf.org.br/nfse.xsd", IsNullable = false)]
    public class GerarNfseEnvio
    {
        /// <summary>
        /// The element binds by name and namespace. On serialization the XmlElement is written out
        /// whole, including nodes that no class here describes.
        /// </summary>
        [XmlAnyElement("Rps", Namespace = "http://www.abrasf.org.br/nfse.xsd")]
        public XmlElement Rps { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    [XmlRoot(Namespace = "http://www.abrasf.org.br/nfse.xsd", IsNullable = false)]
    public class GerarNfseResposta
    {
        /// <summary>
        /// Null when the reply has no ListaNfse element, and IssWeb treats that as a rejected
        /// request.
        /// </summary>
        public GerarNfseRespostaListaNfse ListaNfse { get; set; }
        /// <summary>
        /// Read from a ListaMensagemRetorno wrapper whose MensagemRetorno children become the
        /// array. Without the wrapper, the array stays null.
        /// </summary>
        [XmlArrayItem("MensagemRetorno", IsNullable = false)]
        public tcMensagemRetorno[] ListaMensagemRetorno { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    public class GerarNfseRespostaListaNfse
    {
        public tcCompNfse CompNfse { get; set; }
    }

    /// <summary>
    /// Each class covers one nesting level of the reply's elements. When reading, any element with
    /// no matching member is skipped.
    /// </summary>
    [XmlType(Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    public class tcCompNfse
    {
        public tcNfse Nfse { get; set; }
    }

    [XmlType(Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    public class tcNfse
    {
        public tcInfNfse InfNfse { get; set; }
    }

    [XmlType(Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    public class tcInfNfse
    {
        /// <summary>
        /// Kept as strings, so the number and the verification code reach the database exactly as
        /// the service wrote them.
        /// </summary>
        public string Numero { get; set; }
        public string CodigoVerificacao { get; set; }
    }

    [XmlType(Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    public class tcMensagemRetorno
    {
        /// <summary>
        /// Codigo is read from the reply, but IssWeb only shows Mensagem.
        /// </summary>
        public string Codigo { get; set; }
        public string Mensagem { get; set; }
    }

    /// <summary>
    /// These classes have no members, so they serialize as empty elements and any content read into
    /// them is discarded.
    /// </summary>
    public class ConsultarNfseServicoTomadoResposta { }
    public class ConsultarNfseRpsEnvio { }
    public class ConsultarNfseRpsResposta { }
    public class EnviarLoteRpsEnvio { }
    public class EnviarLoteRpsResposta { }
    public class ConsultarNfseServicoPrestadoEnvio { }
    public class ConsultarNfseServicoPrestadoResposta { }
    public class CancelarNfseEnvio { }
    public class CancelarNfseResposta { }
    public class SubstituirNfseEnvio { }
    public class SubstituirNfseResposta { }
    public class ConsultarLoteRpsEnvio { }
    public class ConsultarLoteRpsResposta { }
    public class EnviarLoteRpsSincronoEnvio { }
    public class EnviarLoteRpsSincronoResposta { }
    public class ConsultarNfseFaixaEnvio { }
    public class ConsultarNfseFaixaResposta { }
    public class ConsultarNfseServicoTomadoEnvioPeriodoEmissao { }
    public class ConsultarNfseServicoTomadoEnvioPeriodoCompetencia { }
    public class tcIdentificacaoPrestador { }
    public class tcIdentificacaoTomador { }
    public class tcIdentificacaoIntermediario { }
    public class tcCpfCnpj { }
}
