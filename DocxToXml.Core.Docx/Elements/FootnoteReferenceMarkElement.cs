/*
 * Element node for a footnote reference mark, named from an IFootnoteReferenceRule, the same rule
 * type the reference element uses.
 */
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;

namespace DocxToXml.Core.Docx.Elements
{
    internal sealed class FootnoteReferenceMarkElement : NonTerminalElement
    {
        public FootnoteReferenceMarkElement(IFootnoteReferenceRule rule)
            : base(rule.Prefix, rule.LocalName, rule.Namespace)
        {
        }
    }
}
