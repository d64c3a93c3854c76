using SolroNor.Classes.Xml.Pessoas;
using System.Xml.Serialization;

namespace SolroNor.Classes.Xml
{
    /// <summary>
    /// The note's XML root; the signature goes after infDAO.
    /// </summary>
    [XmlRoot(ElementName = "DAO")]
    public class DAO
    {
        [XmlElement(ElementName = "infDAO")]
        public InfDAO InfDAO { get; set; }
    }

    /// <summary>
    /// The signed part of the note, named by its Id. The buyer is written with the same party
    /// block as the seller (without tpVend); a null Transp omits the carrier.
    /// </summary>
    [XmlRoot(ElementName = "infDAO")]
    public class InfDAO
    {
        [XmlAttribute(AttributeName = "Id")]
        public string Id { get; set; }

        [XmlElement(ElementName = "nDAO")]
        public string NDAO { get; set; }

        [XmlElement(ElementName = "dhEmi")]
        public string DhEmi { get; set; }

        [XmlElement(ElementName = "dCompet")]
        public string DCompet { get; set; }

        [XmlElement(ElementName = "vendedor")]
        public Vendedor Vendedor { get; set; }

        [XmlElement(ElementName = "comprador")]
        public Vendedor Comprador { get; set; }

        [XmlElement(ElementName = "transp")]
        public Transp Transp { get; set; }
    }
}
