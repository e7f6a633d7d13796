/*
 * Turns a text element's content into one terminal text element that honours PreserveSpace.
 */
using System.Xml;
using DocxToXml.Core.Docx.Elements;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    internal sealed class TextElementStrategy : ElementStrategyBase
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

            return ProcessElementNode(reader, settings, state);
        }

        private static IDocxTransformationState ProcessElementNode(
            XmlReader reader,
            IDocxTransformationSettings settings,
            IDocxTransformationState state)
        {
            // ReadElementContentAsString leaves the reader on the node after the end tag, so
            // SkipRead tells the caller not to read again; an empty element yields an empty
            // string.
            state.SkipRead = true;

            var content = reader.ReadElementContentAsString() ?? string.Empty;

            state.InsertTerminalElement(new TextElement(content, settings.PreserveSpace));

            return state;
        }
    }
}
