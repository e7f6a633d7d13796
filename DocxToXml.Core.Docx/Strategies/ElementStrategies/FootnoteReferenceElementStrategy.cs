/*
 * Turns a footnote reference in the document body into a finished footnote-reference element. On a
 * start tag, unless the footnote rules say to skip, it reads w:id and records that id on the
 * nearest enclosing paragraph. It then builds the element's text from the sequence number of the
 * footnote registered in state under that id, or leaves the text empty when customMarkFollows is
 * true. The footnote is looked up through state.GetFootnoteById, so it relies on the records
 * FootnoteElementStrategy adds to state.
 */
using System.Globalization;
using System.Xml;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    internal sealed class FootnoteReferenceElementStrategy : ElementStrategyBase
    {
        private const string CustomMarkFollowsAttributeName = "customMarkFollows";
        private const string IdAttributeName = "id";

        public override IDocxTransformationState Process(
            XmlReader reader, XmlWriter writer,
            IDocxTransformationSettings settings, IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            // Only start tags do work; end tags and other node types return the state unchanged.
            if (reader.NodeType != XmlNodeType.Element)
            {
                return state;
            }
            return ProcessElementNode(reader, settings.TransformationRules.FootnoteRules, state, settings.PreserveSpace);
        }

        private IDocxTransformationState ProcessElementNode(XmlReader reader, IFootnoteRules footnoteRules, IDocxTransformationState state, bool preserveSpace)
        {
            if (footnoteRules.Skip == SkipRule.True)
            {
                return state;
            }
            // Without a w:id there is nothing to look up, so no element is emitted at all.
            var referenceMarkId = reader.GetAttribute(IdAttributeName, OoxmlNamespaces.W);
            if (referenceMarkId == null)
            {
                return state;
            }

            // Both steps are null-conditional: with no enclosing paragraph, or a paragraph without
            // a Footnotes list, the id is not recorded but the element is still emitted.
            state.CurrentElement.NearestAncestorIncludingSelf<ParagraphElement>()?.Footnotes?.Add(referenceMarkId);

            var customMarkFollows = reader.GetAttribute(CustomMarkFollowsAttributeName, OoxmlNamespaces.W);
            var footnoteReferenceElement = new FootnoteReferenceElement(footnoteRules.FootnoteReferenceRule);

            // nullIsFalse is true, so a missing attribute takes the numbered branch; only "1",
            // "on" or "true" give empty text.
            if (IsAttributeValueTrue(customMarkFollows, true))
            {
                footnoteReferenceElement.AddChildElement(new TextElement(string.Empty, preserveSpace));
            }
            else
            {
                // The sequence is formatted with the invariant culture. For example, a footnote
                // with Sequence 3 yields the text "3".
                var footnote = state.GetFootnoteById(referenceMarkId);
                var text = footnote.Sequence.ToString(CultureInfo.InvariantCulture);
                footnoteReferenceElement.AddChildElement(new TextElement(text.Trim(), preserveSpace));
            }

            // Opening and closing at once leaves a complete element and returns the current
            // element to the enclosing one.
            state.OpenElement(footnoteReferenceElement);
            state.CloseElement();
            return state;
        }
    }
}
