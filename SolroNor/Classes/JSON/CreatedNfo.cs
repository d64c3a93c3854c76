using System.Collections.Generic;

namespace SolroNor.Classes.JSON
{
    /// <summary>
    /// Answer of the send (POST) and of the consult (GET) of a note.
    /// </summary>
    public class CreatedNfo
    {
        public string StatusProcessamento { get; set; }
        public string ChaveAcesso { get; set; }
        public string SolroNorXmlGZip { get; set; }
        public List<ErroNfo> Erros { get; set; } = new List<ErroNfo>();
        public List<AlertaNfo> Alertas { get; set; } = new List<AlertaNfo>();
    }

    public class ErroNfo
    {
        public string Descricao { get; set; }
        public string Complemento { get; set; }
    }

    public class AlertaNfo
    {
        public string Descricao { get; set; }
    }
}
