using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace DocxToXml.Core.Docx
{
    [GeneratedCode("Xsd2Code", "3.0.0.19191")]
    [XmlType(AnonymousType = true, Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd")]
    [XmlRoot(Namespace = "http://schema.wdoc2xml.example/2010/WDoc2Xml.xsd", IsNullable = false)]
    public class citac
    {
    }
}
