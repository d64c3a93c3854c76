/*
 * Maps an idCPF XML element to three string properties that XmlSerializer binds by the element
 * names given.
 */
using System.Xml.Serialization;

namespace SolroNor.Classes.Xml.Pessoas.Adicionais
{
    [XmlRoot(ElementName = "idCPF")]
    public class IdCPF
    {
        [XmlElement(ElementName = "CPF")]
        public string CPF { get; set; }

        [XmlElement(ElementName = "nDI")]
        public string NDI { get; set; }

        [XmlElement(ElementName = "orgExp")]
        public string OrgExp { get; set; }
    }
}
