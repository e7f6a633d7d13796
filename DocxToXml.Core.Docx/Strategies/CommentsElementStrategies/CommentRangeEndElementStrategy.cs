/*
 * Emits an empty CommentRangeElement of type "end" for a comment range end marker, opened and
 * closed at once so it sits as a child of the current element. The reader is not moved, and
 * nothing is emitted when the comment rules say Skip Always.
 */
using System.Xml;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx.Strategies.CommentsElementStrategies
{
    internal sealed class CommentRangeEndElementStrategy : ElementStrategyBase
    {
        public override IDocxTransformationState Process(XmlReader reader, XmlWriter writer, IDocxTransformationSettings settings, IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            if (settings.TransformationRules.CommentRules.Skip == SkipRule.Always)
            {
                return state;
            }

            var id = reader.GetAttribute("id", OoxmlNamespaces.W);
            var elem = new CommentRangeElement(settings.TransformationRules.CommentRules.CommentRangeRule);
            // Unlike the start marker, a missing id still emits the element, with "id-not-found".
            elem.AddAttribute("id", id ?? "id-not-found");
            elem.AddTypeAttribute("end");
            state.OpenElement(elem);
            state.CloseElement();
            return state;
        }
    }
}
