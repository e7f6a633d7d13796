using System.Linq;

namespace DocxToXml.Core.Docx.Elements
{
    /// <summary>
    /// Child content does not affect emptiness, so a hyperlink holding text but no attributes still
    /// counts as empty.
    /// </summary>
    public class HyperlinkElement : NonTerminalElement
    {
        public HyperlinkElement(string prefix, string localName, string ns)
            : base(prefix, localName, ns) { }

        /// <summary>
        /// Hyperlinks with no attributes are only needed to style the text with the hyperlink style (e.g., coloring).
        /// Therefore, we consider a hyperlink element *empty* if it has no attributes and do not write it to the output XML.
        /// </summary>
        public override bool Empty => !Attributes.Any();
    }
}
