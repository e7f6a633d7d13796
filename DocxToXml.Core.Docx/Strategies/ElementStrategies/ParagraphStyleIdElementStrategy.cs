/*
 * Handles a paragraph style reference by reading its namespaced val attribute, resolving it
 * through the state, and making that style the enclosing paragraph's style and element name. When
 * the lookup yields null, a paragraph style marked as used is created with the id as its id, name
 * and UiName. For example, an undefined id Custom1 still names the paragraph Custom1. The
 * paragraph's end tag later picks its rule by this style's UiName. Nothing changes when no
 * paragraph encloses the current element.
 */
namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    using System.Xml;
    using Elements;
    using Entities;
    using Entities.Impl;
    using Serilog;

    internal sealed class ParagraphStyleIdElementStrategy : ElementStrategyBase
    {
        private const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private const string ValAttributeName = "val";

        public override IDocxTransformationState Process(
            XmlReader reader,
            XmlWriter writer,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                return state;
            }

            return ProcessElementNode(reader, state);
        }

        private IDocxTransformationState ProcessElementNode(XmlReader reader, IDocxTransformationState state)
        {
            var id = reader.GetAttribute(ValAttributeName, W);

            Log.ForContext<ParagraphStyleIdElementStrategy>().Debug("Processing {0}. Id=\"{1}\"", nameof(ParagraphStyleIdElementStrategy), id);

            IStyle style = state.GetStyleById(id);

            if (style == null)
            {
                style = new Style
                {
                    Id = id,
                    IsUsed = true,
                    Name = id,
                    UiName = id,
                    Type = StyleType.Paragraph
                };
            }

            var paragraphElement = state.CurrentElement.NearestAncestorIncludingSelf<ParagraphElement>();

            if (paragraphElement != null)
            {
                paragraphElement.UpdateName(paragraphElement.Prefix, style.UiName, paragraphElement.Namespace);
                paragraphElement.Style = style;
            }

            return state;
        }
    }
}
