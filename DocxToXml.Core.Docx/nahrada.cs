using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace DocxToXml.Core.Docx
{
    [GeneratedCode("Xsd2Code", "3.0.0.19191")]
    [XmlType(AnonymousType = true, Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd")]
    [XmlRoot(Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd", IsNullable = false)]
    public class nahrada
    {
        private string coField;

        private string cimField;

        [XmlAttribute]
        public string co
        {
            get
            {
                return this.coField;
            }
            set
            {
                this.coField = value;
            }
        }

        [XmlAttribute]
        public string cim
        {
            get
            {
                return this.cimField;
            }
            set
            {
                this.cimField = value;
            }
        }
    }
}
