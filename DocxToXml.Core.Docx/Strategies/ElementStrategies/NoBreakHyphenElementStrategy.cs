/*
 * Replaces each start tag it is given with a terminal text element holding the hyphen character in
 * the literal below, built with the PreserveSpace setting.
 */
using System.Xml;
using DocxToXml.Core.Docx.Elements;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    internal sealed class NoBreakHyphenElementStrategy : ElementStrategyBase
    {
        public override IDocxTransformationState Process(
            XmlReader reader,
            XmlWriter writer,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            // End tags and other node types add nothing.
            if (reader.NodeType != XmlNodeType.Element)
            {
                return state;
            }

            return ProcessElementNode(settings, state);
        }

        private IDocxTransformationState ProcessElementNode(IDocxTransformationSettings settings, IDocxTransformationState state)
        {
            state.InsertTerminalElement(new TextElement("‑", settings.PreserveSpace));
            return state;
        }
    }
}
