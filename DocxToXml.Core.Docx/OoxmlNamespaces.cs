/*
 * Namespace URIs for WordprocessingML main markup (W) and VML (V).
 */
namespace DocxToXml.Core.Docx
{
    public static class OoxmlNamespaces
    {
        public const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public const string V = "urn:schemas-microsoft-com:vml";
    }
}
