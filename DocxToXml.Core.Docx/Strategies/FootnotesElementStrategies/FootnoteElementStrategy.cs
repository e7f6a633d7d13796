/*
 * Registers each normal footnote from the footnotes part in state. On a footnote start tag it
 * reads the id and type, consumes the whole element as inner XML and adds a Footnote that carries
 * the current FootnoteCounter as its sequence. These records are what
 * FootnoteReferenceElementStrategy looks up by id.
 */
using System.Xml;
using DocxToXml.Core.Docx.Entities;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx.Strategies.FootnotesElementStrategies
{
    internal sealed class FootnoteElementStrategy : ElementStrategyBase
    {
        private const string AllowedFootnoteType = "normal";

        public override IDocxTransformationState Process(
            XmlReader reader, XmlWriter writer,
            IDocxTransformationSettings settings, IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                return state;
            }
            return ProcessElementNode(reader, settings, state);
        }

        private IDocxTransformationState ProcessElementNode(XmlReader reader, IDocxTransformationSettings settings, IDocxTransformationState state)
        {
            // Returning here, before ReadInnerXml, leaves the reader on the footnote start tag.
            if (settings.TransformationRules.FootnoteRules.Skip == SkipRule.True)
            {
                return state;
            }

            // The attributes must be read first, because ReadInnerXml moves the reader past the
            // footnote's end tag.
            var footnoteId = reader.GetAttribute("id", OoxmlNamespaces.W);
            var footnoteType = reader.GetAttribute("type", OoxmlNamespaces.W);
            var footnoteInnerXml = reader.ReadInnerXml();
            // The reader has already been advanced beyond this element by ReadInnerXml.
            state.SkipRead = true;

            // zjistit, jestli aktuální poznámka je normální (ostatní nás nezajímají) a má ID
            if (footnoteType == null || footnoteType == AllowedFootnoteType)
            {
                // Footnotes with an empty or whitespace id are dropped, even though their content
                // has already been consumed.
                if (!string.IsNullOrWhiteSpace(footnoteId))
                {
                    var footnote = new Footnote
                    {
                        Id = footnoteId,
                        Sequence = state.FootnoteCounter,
                        InnerXml = footnoteInnerXml
                    };
                    state.AddFootnote(footnote);
                }
            }
            return state;
        }
    }
}
