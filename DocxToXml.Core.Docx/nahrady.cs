using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace DocxToXml.Core.Docx
{
    [XmlRoot(Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd")]
    [GeneratedCode("Xsd2Code", "3.0.0.19191")]
    public class nahrady
    {
        private System.Collections.Generic.List<nahrada> nahradaField;

        public nahrady()
        {
            this.nahradaField = new System.Collections.Generic.List<nahrada>();
        }

        [XmlElement("nahrada")]
        public System.Collections.Generic.List<nahrada> nahrada
        {
            get
            {
                return this.nahradaField;
            }
            set
            {
                this.nahradaField = value;
            }
        }
    }
}
