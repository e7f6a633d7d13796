/*
 * On a w:noProof start tag, replaces state.CurrentStyle with a style whose NoProof comes from
 * w:val.
 */
using System.Xml;
using DocxToXml.Core.Docx.Entities.Impl;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;

namespace DocxToXml.Core.Docx.Strategies.StylesElementStrategies
{
    internal sealed class StylesNoProofElementStrategy : ElementStrategyBase
    {
        private const string ValAttributeName = "val";

        public override IDocxTransformationState Process(
            XmlReader xmlReader, XmlWriter xmlWriter,
            IDocxTransformationSettings settings, IDocxTransformationState state, INodeStrategyManager nodeStrategyManager)
        {
            if (xmlReader.NodeType != XmlNodeType.Element)
            {
                return state;
            }
            return ProcessElementNode(xmlReader, state);
        }

        private IDocxTransformationState ProcessElementNode(XmlReader xmlReader, IDocxTransformationState state)
        {
            // With nullIsFalse true, a missing w:val gives false. Only "1", "on" or "true" give
            // true, and values such as "0" or "false" give false.
            var value = xmlReader.GetAttribute(ValAttributeName, OoxmlNamespaces.W);
            state.CurrentStyle = new Style(state.CurrentStyle) {NoProof = IsAttributeValueTrue(value, true)};
            return state;
        }
    }
}
