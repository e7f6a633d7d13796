/*
 * Element node for a comment, named by the prefix, local name and namespace that its ICommentRule
 * supplies.
 */
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;

namespace DocxToXml.Core.Docx.Elements
{
    internal sealed class CommentElement : NonTerminalElement
    {
        public CommentElement(ICommentRule rule)
            : base(rule.Prefix, rule.LocalName, rule.Namespace)
        {
        }
    }
}
