/*
 * Maps a vendedor XML element, with nested idCNPJ, idCPF and end elements, to properties for
 * XmlSerializer; Id is kept out of the XML.
 */
using System.Xml.Serialization;

namespace SolroNor.Classes.Xml.Pessoas
{
    [XmlRoot(ElementName = "vendedor")]
    public class Vendedor
    {
        [XmlIgnore]
        public string Id { get; set; }

        [XmlElement(ElementName = "tpVend")]
        public string TpVend { get; set; }

        /// <summary>
        /// XmlSerializer writes nothing for a null IdCNPJ or IdCPF.
        /// </summary>
        [XmlElement(ElementName = "idCNPJ")]
        public Adicionais.IdCNPJ IdCNPJ { get; set; }

        [XmlElement(ElementName = "idCPF")]
        public Adicionais.IdCPF IdCPF { get; set; }

        [XmlElement(ElementName = "NIF")]
        public string NIF { get; set; }

        [XmlElement(ElementName = "xNome")]
        public string XNome { get; set; }

        [XmlElement(ElementName = "nRegVend")]
        public string NRegVend { get; set; }

        [XmlElement(ElementName = "end")]
        public End End { get; set; }

        [XmlElement(ElementName = "fone")]
        public string Fone { get; set; }

        [XmlElement(ElementName = "email")]
        public string Email { get; set; }

        /// <summary>
        /// XmlSerializer finds these methods by their ShouldSerialize prefix, so an empty string
        /// writes no element at all, while the other strings write an empty element for "".
        /// </summary>
        public bool ShouldSerializeNRegVend() { return NRegVend != null && NRegVend != ""; }
        public bool ShouldSerializeFone() { return Fone != null && Fone != ""; }
        public bool ShouldSerializeEmail() { return Email != null && Email != ""; }
    }
}
