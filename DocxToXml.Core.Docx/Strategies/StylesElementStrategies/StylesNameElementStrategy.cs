/*
 * Sets the Name and UiName of the style under construction from w:name's w:val. A small fixed
 * table swaps certain built-in English names for Czech display names. Any other name is used for
 * both properties, and the result replaces state.CurrentStyle.
 */
using System.Collections.Generic;
using System.Xml;
using DocxToXml.Core.Docx.Entities.Impl;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;

namespace DocxToXml.Core.Docx.Strategies.StylesElementStrategies
{
    internal sealed class StylesNameElementStrategy : ElementStrategyBase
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
            // The table is rebuilt on every call.
            var prevodnik = GetPrevodnikStylu();
            var name = xmlReader.GetAttribute(ValAttributeName, OoxmlNamespaces.W);
            var style = new Style(state.CurrentStyle);
            // The lookup is case-sensitive: "heading 2" gives Name "heading 2" and UiName "Nadpis
            // 2", while "Heading 2" or "Quote" keeps the name for both. A missing w:val gives a
            // null name, on which Dictionary.ContainsKey throws ArgumentNullException.
            if (prevodnik.ContainsKey(name))
            {
                style.Name = name;
                style.UiName = prevodnik[name];
            }
            else
            {
                style.UiName = name;
                style.Name = name;
            }
            state.CurrentStyle = style;
            return state;
        }

        private static Dictionary<string, string> GetPrevodnikStylu()
        {
            // Capacity 31 is above the 24 entries actually added: 6 fixed ones plus 2 per level
            // for levels 1 to 9.
            var prevodnik = new Dictionary<string, string>(31);
            prevodnik.Add("Default Paragraph Font", "Standardní písmo odstavce");
            prevodnik.Add("Normal", "Normální");
            prevodnik.Add("Normal Table", "Normální tabulka");
            prevodnik.Add("No List", "Bez seznamu");
            prevodnik.Add("Placeholder Text", "Zástupný text");
            prevodnik.Add("Title", "Název");
            for (int i = 1; i < 10; i++)
            {
                prevodnik.Add("heading " + i, "Nadpis " + i);
                prevodnik.Add("toc " + i, "Obsah " + i);
            }
            return prevodnik;
        }
    }
}
