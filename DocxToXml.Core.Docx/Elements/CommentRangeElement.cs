/*
 * Element node for a comment range marker that folds itself into the preceding marker, just before
 * it is written, when both carry the same id. In that case the earlier sibling is removed from the
 * parent and this node's type attribute becomes "empty", so one marker stands for a range with
 * nothing inside it.
 */
using System;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;
using JetBrains.Annotations;

namespace DocxToXml.Core.Docx.Elements
{
    internal sealed class CommentRangeElement : NonTerminalElement
    {
        private const string TypeAttributeName = "type";
        private const string IdAttributeName = "id";

        public CommentRangeElement(ICommentRangeRule rule)
            : base(rule.Prefix, rule.LocalName, rule.Namespace)
        {
        }

        public void AddTypeAttribute(string value)
        {
            AddAttribute(TypeAttributeName, value);
        }

        /// <summary>
        /// The merge check runs before the base pre-write, so the parent's children and this node's
        /// type attribute are already changed when the base logic runs.
        /// </summary>
        protected override void PreWriteElement(IDocxTransformationSettings settings,
            bool applyReplacements)
        {
            if (IsCommentRangeEmpty())
            {
                MergeEmptyRangeToSelfClosingElement();
            }

            base.PreWriteElement(settings, applyReplacements);
        }

        private static string TypeAttributeValue([NotNull]CommentRangeElement element)
        {
            if (element.HasAttribute(TypeAttributeName))
            {
                return element.GetAttribute(TypeAttributeName).Value;
            }

            throw new InvalidOperationException();            
        }

        /// <summary>
        /// Throws InvalidOperationException when the element has no id attribute, so both markers
        /// compared in IsCommentRangeEmpty need one.
        /// </summary>
        private static string IdAttributeValue([NotNull]CommentRangeElement element)
        {
            if (element.HasAttribute(IdAttributeName))
            {
                return element.GetAttribute(IdAttributeName).Value;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// The old type attribute is removed before the new one is added, so the element is not
        /// left holding its earlier type value.
        /// </summary>
        private void MergeEmptyRangeToSelfClosingElement()
        {
            Parent.RemoveChildElement(PreviousSibling);
            RemoveTypeAttribute();
            AddTypeAttribute("empty");
        }

        private void RemoveTypeAttribute()
        {
            RemoveAttribute(TypeAttributeName);
        }

        /// <summary>
        /// True only when the directly preceding sibling is also a comment range element with an
        /// equal id; any other sibling, or none, gives false without reading any id.
        /// </summary>
        private bool IsCommentRangeEmpty()
        {
            var previousSibling = PreviousSibling as CommentRangeElement;
            return previousSibling != null && IdAttributeValue(this) == IdAttributeValue(previousSibling);
        }
    }
}
