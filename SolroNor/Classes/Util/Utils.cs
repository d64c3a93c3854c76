using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace SolroNor.Classes.Util
{
    public static class Utils
    {
        /// <summary>
        /// The certificate chosen in EscolhaCertificado; null until one is chosen.
        /// </summary>
        public static X509Certificate2 Certificado { get; set; }

        /// <summary>
        /// Signs the element named by uri ("#" + Id) with Certificado (enveloped, canonical XML),
        /// puts the Signature at the end of the root and saves the result as arquivoAssinado.
        /// </summary>
        public static void AssinarDocumento(string arquivo, string arquivoAssinado, string uri)
        {
            XmlDocument documento = new XmlDocument();
            documento.PreserveWhitespace = true;
            documento.Load(arquivo);

            SignedXml assinatura = new SignedXml(documento);
            assinatura.SigningKey = Certificado.PrivateKey;

            Reference referencia = new Reference(uri);
            referencia.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            referencia.AddTransform(new XmlDsigC14NTransform());
            assinatura.AddReference(referencia);

            KeyInfo chave = new KeyInfo();
            chave.AddClause(new KeyInfoX509Data(Certificado));
            assinatura.KeyInfo = chave;

            assinatura.ComputeSignature();
            documento.DocumentElement.AppendChild(documento.ImportNode(assinatura.GetXml(), true));
            documento.Save(arquivoAssinado);
        }
    }
}
