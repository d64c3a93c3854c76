/*
 * Maps an idTransp XML element; only CNPJ, xNome, cMunOr and cMunDest go through XmlSerializer.
 */
using System.Xml.Serialization;

namespace SolroNor.Classes.Xml.Pessoas
{
    [XmlRoot(ElementName = "idTransp")]
    public class IdTransp
    {
        /// <summary>
        /// XmlIgnore keeps this out of the XML, so deserialization never sets it and it stays null.
        /// </summary>
        [XmlIgnore]
        public string IdBanco { get; set; }

        [XmlElement(ElementName = "CNPJ")]
        public string CNPJ { get; set; }

        [XmlElement(ElementName = "xNome")]
        public string XNome { get; set; }

        [XmlElement(ElementName = "cMunOr")]
        public string CMunOr { get; set; }

        [XmlIgnore]
        public string MunOrigemInterno { get; set; }

        [XmlElement(ElementName = "cMunDest")]
        public string CMunDest { get; set; }

        [XmlIgnore]
        public string MunDestinoInterno { get; set; }
    }
}
