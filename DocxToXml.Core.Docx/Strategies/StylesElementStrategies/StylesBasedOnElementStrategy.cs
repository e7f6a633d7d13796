/*
 * Handles the element that names a style's parent style. For an element node it reads the val
 * attribute in the OoxmlNamespaces.W namespace and replaces state.CurrentStyle with a new Style
 * built from the current one, with BasedOnStyleId set to that value. Other node types return the
 * state unchanged, and a missing attribute gives a null id.
 */
using System.Xml;
using DocxToXml.Core.Docx.Entities.Impl;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;

namespace DocxToXml.Core.Docx.Strategies.StylesElementStrategies
{
    internal sealed class StylesBasedOnElementStrategy : ElementStrategyBase
    {
        private const string ValAttributeName = "val";

        public override IDocxTransformationState Process(
            XmlReader xmlReader,
            XmlWriter xmlWriter,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            if (xmlReader.NodeType != XmlNodeType.Element) return state;

            return this.ProcessElementNode(xmlReader, state);
        }

        private IDocxTransformationState ProcessElementNode(XmlReader xmlReader, IDocxTransformationState state)
        {
            string val = xmlReader.GetAttribute(ValAttributeName, OoxmlNamespaces.W);
            state.CurrentStyle = new Style(state.CurrentStyle) { BasedOnStyleId = val };

            return state;
        }
    }
}
