/*
 * Element node for a footnote, taking its prefix, local name and namespace from the IFootnoteRule
 * it is built with.
 */
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;

namespace DocxToXml.Core.Docx.Elements
{
    internal sealed class FootnoteElement : NonTerminalElement
    {
        public FootnoteElement(IFootnoteRule rule)
            : base(rule.Prefix, rule.LocalName, rule.Namespace)
        {
        }
    }
}
