/*
 * Ignores every node: Process writes nothing and returns the incoming state unchanged.
 */
using System.Xml;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    internal sealed class NullElementStrategy : IElementStrategy
    {
        public IDocxTransformationState Process(
            XmlReader reader,
            XmlWriter writer,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager) => state;
    }
}
