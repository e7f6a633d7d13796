/*
 * Handles one node: given reader, writer, settings, state and strategy manager, it returns the
 * transformation state that processing continues with.
 */
namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    using System.Xml;

    public interface IElementStrategy
    {
        IDocxTransformationState Process(
            XmlReader reader, 
            XmlWriter writer,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager);
    }
}
