/*
 * Maps an idCNPJ XML element to two string properties that XmlSerializer reads and writes as child
 * elements.
 */
using System.Xml.Serialization;

namespace SolroNor.Classes.Xml.Pessoas.Adicionais
{
    [XmlRoot(ElementName = "idCNPJ")]
    public class IdCNPJ
    {
        [XmlElement(ElementName = "CNPJ")]
        public string CNPJ { get; set; }

        [XmlElement(ElementName = "cpfRepPJ")]
        public string CpfRepPJ { get; set; }
    }
}
