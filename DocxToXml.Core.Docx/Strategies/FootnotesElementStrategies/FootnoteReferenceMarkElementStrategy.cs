/*
 * Emits a footnote-reference-mark element for each start tag unless the footnote rules say to
 * skip. The element uses the same FootnoteReferenceRule as the reference element, and its text is
 * always the literal "1".
 */
using System.Xml;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;

namespace DocxToXml.Core.Docx.Strategies.FootnotesElementStrategies
{
    internal sealed class FootnoteReferenceMarkElementStrategy : ElementStrategyBase
    {
        public override IDocxTransformationState Process(
            XmlReader reader, XmlWriter writer,
            IDocxTransformationSettings settings, IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                return state;
            }

            return ProcessElementNode(settings.TransformationRules.FootnoteRules, state, settings.PreserveSpace);
        }

        private IDocxTransformationState ProcessElementNode(IFootnoteRules footnoteRules, IDocxTransformationState state, bool preserveSpace)
        {
            // Skipping emits nothing and leaves the state as it was.
            if (footnoteRules.Skip == SkipRule.True)
            {
                return state;
            }

            // <w:footnoteReferenceMark /> - na místo volání poznámky se píše text "1".
            // <w:r><w:footnoteReferenceMark/></w:r> 
            // <w:footnote w:id="1">
            // <w:p><w:pPr><w:pStyle w:val="Footnote"/></w:pPr>

            var footnoteReferenceMarkElement = new FootnoteReferenceMarkElement(footnoteRules.FootnoteReferenceRule);
            // The text is fixed rather than taken from a footnote's Sequence, as
            // FootnoteReferenceElementStrategy does.
            footnoteReferenceMarkElement.AddChildElement(new TextElement("1", preserveSpace));

            // Opened and closed at once, so the finished mark becomes a child of the current
            // element.
            state.OpenElement(footnoteReferenceMarkElement);
            state.CloseElement();
            return state;
        }
    }
}
