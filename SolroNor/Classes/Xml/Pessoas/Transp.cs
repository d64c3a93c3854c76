/*
 * Wraps one idTransp child element inside a transp XML element.
 */
using System.Xml.Serialization;

namespace SolroNor.Classes.Xml.Pessoas
{
    [XmlRoot(ElementName = "transp")]
    public class Transp
    {
        [XmlElement(ElementName = "idTransp")]
        public IdTransp IdTransp { get; set; }
    }
}
