using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace DocxToXml.Core.Docx
{
    [XmlRoot(Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd")]
    [GeneratedCode("Xsd2Code", "3.0.0.19191")]
    public class koren
    {
        private System.Collections.Generic.List<atribut> atributField;

        private string namespaceField;

        private string nazevField;

        public koren()
        {
            this.atributField = new System.Collections.Generic.List<atribut>();
        }

        [XmlElement("atribut")]
        public System.Collections.Generic.List<atribut> atribut
        {
            get
            {
                return this.atributField;
            }
            set
            {
                this.atributField = value;
            }
        }

        [XmlAttribute]
        public string @namespace
        {
            get
            {
                return this.namespaceField;
            }
            set
            {
                this.namespaceField = value;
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
