using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace DocxToXml.Core.Docx
{
    [GeneratedCode("Xsd2Code", "3.0.0.19191")]
    [XmlType(AnonymousType = true, Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd")]
    [XmlRoot(Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd", IsNullable = false)]
    public class citace
    {
        private System.Collections.Generic.List<citac> citacField;

        public citace()
        {
            this.citacField = new System.Collections.Generic.List<citac>();
        }

        [XmlElement("citac")]
        public System.Collections.Generic.List<citac> citac
        {
            get
            {
                return this.citacField;
            }
            set
            {
                this.citacField = value;
            }
        }
    }
}
