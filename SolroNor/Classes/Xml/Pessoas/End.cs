/*
 * Maps a party's address to the end element, with child elements written in declaration order.
 */
using System.Xml.Serialization;

namespace SolroNor.Classes.Xml.Pessoas
{
    /// <summary>
    /// Address of a party; null properties write no element.
    /// </summary>
    [XmlRoot(ElementName = "end")]
    public class End
    {
        [XmlElement(ElementName = "xLgr")]
        public string XLgr { get; set; }

        [XmlElement(ElementName = "nro")]
        public string Nro { get; set; }

        [XmlElement(ElementName = "xBairro")]
        public string XBairro { get; set; }

        /// <summary>
        /// Kept as strings, so codes such as cMun and CEP keep any leading zeros.
        /// </summary>
        [XmlElement(ElementName = "cMun")]
        public string CMun { get; set; }

        [XmlElement(ElementName = "xMun")]
        public string XMun { get; set; }

        [XmlElement(ElementName = "UF")]
        public string UF { get; set; }

        [XmlElement(ElementName = "CEP")]
        public string CEP { get; set; }
    }
}
