namespace SolroNor.Classes.JSON
{
    /// <summary>
    /// Answer of a request the service could not read (HTTP 400).
    /// </summary>
    public class BadRequestNfo
    {
        public string Mensagem { get; set; }
    }
}
