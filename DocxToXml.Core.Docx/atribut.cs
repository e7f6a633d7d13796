using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace DocxToXml.Core.Docx
{
    [XmlRoot(Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd")]
    [GeneratedCode("Xsd2Code", "3.0.0.19191")]
    public class atribut
    {
        private string hodnotaField;

        private string nazevField;

        [XmlAttribute]
        public string hodnota
        {
            get
            {
                return this.hodnotaField;
            }
            set
            {
                this.hodnotaField = value;
            }
        }

        [XmlAttribute(DataType = "NCName")]
        public string nazev
        {
            get
            {
                return this.nazevField;
            }
            set
            {
                this.nazevField = value;
            }
        }
    }
}
