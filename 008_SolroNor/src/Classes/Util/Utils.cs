using System.Security.Cryptography.X509Certificates;

namespace SolroNor.Classes.Util
{
    public static class Utils
    {
        /// <summary>
        /// The certificate chosen in EscolhaCertificado; null until one is chosen.
        /// </summary>
        public static X509Certificate2 Certificado { get; set; }
    }
}
