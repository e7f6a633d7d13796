/*
 * Paragraph node of the element tree that also carries its style and two string lists, for
 * footnotes and comments, both empty when created.
 */
namespace DocxToXml.Core.Docx.Elements
{
    using System.Collections.Generic;
    using Entities;

    internal sealed class ParagraphElement : NonTerminalElement
    {
        public ParagraphElement(string prefix, string localName, string ns)
            : base(prefix, localName, ns)
        {
            Footnotes = new List<string>();
            Comments = new List<string>();
        }

        public IStyle Style { get; set; }

        public IList<string> Footnotes { get; }

        public IList<string> Comments { get; }
    }
}
