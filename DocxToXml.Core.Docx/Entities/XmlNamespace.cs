/*
 * Value pair of a namespace prefix and its URI, as passed to
 * XmlNamespaceManagerExtensions.AddNamespaces.
 */
namespace DocxToXml.Core.Docx.Entities
{
    public struct XmlNamespace
    {
        public XmlNamespace(string prefix, string uri)
        {
            Prefix = prefix;
            Uri = uri;
        }

        public string Prefix { get; }
        public string Uri { get; }
    }
}
