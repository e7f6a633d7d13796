/*
 * Accepts start and end tags of its element and returns the state untouched, as it does for every
 * other node type.
 */
using System.Xml;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;

namespace DocxToXml.Core.Docx.Strategies.StylesElementStrategies
{
    internal sealed class StylesRunPropertiesDefaultElementStrategy : ElementStrategyBase
    {
        public override IDocxTransformationState Process(
            XmlReader xmlReader, XmlWriter xmlWriter,
            IDocxTransformationSettings settings, IDocxTransformationState state, INodeStrategyManager nodeStrategyManager)
        {
            switch (xmlReader.NodeType)
            {
                case XmlNodeType.Element:
                    return ProcessElementNode(state);
                case XmlNodeType.EndElement:
                    return ProcessEndElementNode(state);
                default:
                    return state;
            }
        }

        /// <summary>
        /// Neither handler reads further or sets SkipRead, so the reader stays where the caller
        /// left it.
        /// </summary>
        private IDocxTransformationState ProcessElementNode(IDocxTransformationState state)
        {
            return state;
        }

        private IDocxTransformationState ProcessEndElementNode(IDocxTransformationState state)
        {
            return state;
        }
    }
}
