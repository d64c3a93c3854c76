// Helpers shared by the SOAP handlers of the web-service stand-in: reading the operation out of
// the envelope, answering with an envelope, and checking an XML signature.
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Linq;

namespace Servicos
{
    public static class Soap
    {
        static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>The first element inside the SOAP Body (the operation called).</summary>
        public static XElement Operacao(string envelope)
        {
            XElement corpo = XDocument.Parse(envelope).Root.Element(Env + "Body");
            foreach (XElement e in corpo.Elements())
                return e;
            return null;
        }

        /// <summary>The text of a parameter of the operation, by local name; null when absent.</summary>
        public static string Parametro(XElement operacao, string nome)
        {
            foreach (XElement e in operacao.Elements())
                if (e.Name.LocalName == nome)
                    return e.Value;
            return null;
        }

        public static Resposta Responder(XElement conteudo)
        {
            var envelope = new XElement(Env + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Env.NamespaceName),
                                        new XElement(Env + "Body", conteudo));
            return new Resposta("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>
        /// True when the document holds a Signature that verifies with the certificate in its
        /// KeyInfo. The signature checked is the first one under <paramref name="raiz"/>.
        /// </summary>
        public static bool AssinaturaValida(XmlDocument doc, XmlElement raiz = null)
        {
            XmlNodeList assinaturas = (raiz ?? doc.DocumentElement).GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (assinaturas.Count == 0)
                return false;
            var signed = new SignedXml(doc);
            signed.LoadXml((XmlElement)assinaturas[0]);
            return signed.CheckSignature();
        }
    }
}
