/*
 * Brackets each w:style element. The start tag begins a new Style from w:default, w:customStyle
 * and w:styleId, then sets its StyleType from w:type. The name, noProof and rPr strategies replace
 * state.CurrentStyle with extended copies while the element is open. The end tag fills placeholder
 * names if none were set, registers the style with state.AddStyle and resets CurrentStyle to a
 * NullStyle.
 */
using System.Xml;
using DocxToXml.Core.Docx.Entities;
using DocxToXml.Core.Docx.Entities.Impl;
using DocxToXml.Core.Docx.Entities.NullObjects;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;

namespace DocxToXml.Core.Docx.Strategies.StylesElementStrategies
{
    internal sealed class StylesStyleElementStrategy : ElementStrategyBase
    {
        private const string TypeAttributeName = "type";
        private const string StyleIdAttributeName = "styleId";
        private const string CustomStyleAttributeName = "customStyle";
        private const string DefaultAttributeName = "default";

        public override IDocxTransformationState Process(
            XmlReader xmlReader, XmlWriter xmlWriter,
            IDocxTransformationSettings settings, IDocxTransformationState state, INodeStrategyManager nodeStrategyManager)
        {
            switch (xmlReader.NodeType)
            {
                case XmlNodeType.Element:
                    return ProcessElementNode(xmlReader, state);
                case XmlNodeType.EndElement:
                    return ProcessEndElementNode(state);
                default:
                    return state;
            }
        }

        private IDocxTransformationState ProcessElementNode(XmlReader xmlReader, IDocxTransformationState state)
        {
            var styleType = xmlReader.GetAttribute(TypeAttributeName, OoxmlNamespaces.W);
            var styleId = xmlReader.GetAttribute(StyleIdAttributeName, OoxmlNamespaces.W);
            var customStyle = xmlReader.GetAttribute(CustomStyleAttributeName, OoxmlNamespaces.W);
            var defaultStyle = xmlReader.GetAttribute(DefaultAttributeName, OoxmlNamespaces.W);

            // This is built from scratch, so nothing from a previous style carries over. Both
            // flags treat a missing attribute as false and only "1", "on" or "true" as true.
            state.CurrentStyle = new Style
            {
                IsDefault = IsAttributeValueTrue(defaultStyle, true),
                IsCustom = IsAttributeValueTrue(customStyle, true),
                Id = styleId
            };

            StyleType result;
            // A missing w:type is treated as a paragraph style. Matching is case-sensitive, so
            // "Paragraph" or an unlisted value becomes Unknown.
            switch (styleType)
            {
                case null:
                case "paragraph":
                    result = StyleType.Paragraph;
                    break;
                case "character":
                    result = StyleType.Character;
                    break;
                case "table":
                    result = StyleType.Table;
                    break;
                case "numbering":
                    result = StyleType.Numbering;
                    break;
                default:
                    result = StyleType.Unknown;
                    break;
            }
            // The type is set on a further copy of the style just created.
            state.CurrentStyle = new Style(state.CurrentStyle) { Type = result };
            return state;
        }

        private IDocxTransformationState ProcessEndElementNode(IDocxTransformationState state)
        {
            var style = new Style(state.CurrentStyle);
            // A style without w:name gets fixed placeholder names, so AddStyle never receives a
            // null Name or UiName.
            style.Name = style.Name ?? "XXXXXX";
            style.UiName = style.UiName ?? "YYYYYYY";
            state.AddStyle(style);
            // After the reset, the style just registered is no longer the current one.
            state.CurrentStyle = new NullStyle();
            return state;
        }
    }
}
