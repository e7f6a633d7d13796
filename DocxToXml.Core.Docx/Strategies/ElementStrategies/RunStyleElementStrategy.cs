/*
 * Handles a run style reference: the namespaced val attribute is resolved to a style through the
 * state, and that style is set on the nearest enclosing text run, which is renamed to the style's
 * UiName. An id the state returns null for gets a character style marked as used, with the id as
 * its id, name and UiName. For example, undefined Emph1 still names the run Emph1. Without an
 * enclosing run nothing changes.
 */
namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    using System.Xml;
    using Elements;
    using Entities;
    using Entities.Impl;
    using Serilog;

    internal sealed class RunStyleElementStrategy : ElementStrategyBase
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

            Log.ForContext<RunStyleElementStrategy>().Debug("Processing w:rStyle element node. Id=\"{0}\"", id);

            IStyle style = state.GetStyleById(id);

            if (style == null)
            {
                style = new Style
                {
                    Id = id,
                    IsUsed = true,
                    Name = id,
                    UiName = id,
                    Type = StyleType.Character
                };
            }

            var textRunElement = state.CurrentElement.NearestAncestorIncludingSelf<TextRunElement>();

            if (textRunElement != null)
            {
                textRunElement.UpdateName(textRunElement.Prefix, style.UiName, textRunElement.Namespace);
                textRunElement.Style = style;
            }

            return state;
        }
    }
}
