/*
 * Emits a tab character as terminal text only for a tab element without attributes. Tab elements
 * that carry attributes, such as tab-stop definitions with w:val and w:pos, produce nothing.
 */
using System.Xml;
using DocxToXml.Core.Docx.Elements;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    internal sealed class TabCharElementStrategy : ElementStrategyBase
    {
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

            return this.ProcessElementNode(reader, settings, state);
        }

        private IDocxTransformationState ProcessElementNode(XmlReader reader, IDocxTransformationSettings settings, IDocxTransformationState state)
        {
            if (reader.AttributeCount == 0)
            {
                state.InsertTerminalElement(new TextElement("\t", settings.PreserveSpace));
            }

            return state;
        }
    }
}
