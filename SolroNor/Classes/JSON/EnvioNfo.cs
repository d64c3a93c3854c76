namespace SolroNor.Classes.JSON
{
    /// <summary>
    /// Body of POST /API/solronor: the signed XML, gzipped, in Base64.
    /// </summary>
    public class EnvioNfo
    {
        public string XmlGzipBase64 { get; set; }

        public EnvioNfo(string xmlGzipBase64)
        {
            XmlGzipBase64 = xmlGzipBase64;
        }
    }
}
