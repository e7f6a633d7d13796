/*
 * Maps a w:hyperlink to a tagless hyperlink element and stamps its resolved target onto the text
 * runs inside it. The start tag resolves the r:id against state.HyperlinkRelationships, keeps the
 * target in state.CurrentHyperlink and opens the element. The end tag reads that shared value
 * back, adds it as a "target" attribute to the trailing runs, clears it and closes the element.
 * CurrentHyperlink is the only link between the two calls, so it must be cleared every time a
 * hyperlink closes.
 */
using System.Linq;
using System.Xml;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.Entities;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    internal sealed class HyperlinkElementStrategy : ElementStrategyBase
    {
        /// <summary>
        /// Namespace of the relationship attributes, so r:id is read rather than a w:id.
        /// </summary>
        private const string R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private const string IdAttributeName = "id";

        public override IDocxTransformationState Process(
            XmlReader reader, XmlWriter writer,
            IDocxTransformationSettings settings, IDocxTransformationState state, 
            INodeStrategyManager nodeStrategyManager)
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    ProcessElementNode(reader, settings, state);
                    break;
                case XmlNodeType.EndElement:
                    ProcessEndElementNode(settings, state);
                    break;
            }
            return state;
        }

        private IDocxTransformationState ProcessElementNode(XmlReader reader, IDocxTransformationSettings settings, IDocxTransformationState state)
        {
            // A missing r:id becomes the empty string, which matches only a relationship whose Id
            // is empty.
            var hyperlinkId = reader.GetAttribute(IdAttributeName, R) ?? string.Empty;
            // The first matching relationship wins. With no match, the placeholder's empty Target
            // is used, so the target becomes "" instead of First throwing.
            var target = state.HyperlinkRelationships.Where(r => r.Id == hyperlinkId).DefaultIfEmpty(new HyperlinkRelationship(string.Empty, string.Empty, string.Empty)).First().Target;
            state.CurrentHyperlink = target;

            var element = new HyperlinkElement(string.Empty, "hyperlink", string.Empty) {WithoutTag = true};
            state.OpenElement(element);

            // A self-closing hyperlink produces no EndElement node, so all of its closing work is
            // done here.
            if (reader.IsEmptyElement)
            {
                element.AddAttribute("target", state.CurrentHyperlink);
                state.InsertTerminalElement(new TextElement(string.Empty, settings.PreserveSpace));//pro usnadneni zpracovani si musi vytvori aspon jeden potomek
                state.CurrentHyperlink = string.Empty;
                state.CloseElement();
            }
            return state;
        }

        private IDocxTransformationState ProcessEndElementNode(IDocxTransformationSettings settings, IDocxTransformationState state)
        {
            // The runs are read from the current element, the hyperlink itself.
            var children = state.CurrentElement.GetChildren<TextRunElement>();
            // Materialised once, so Any and Last do not enumerate the children twice.
            var trueChildren = children as TextRunElement[] ?? children.ToArray();
            // With no text runs there is nothing to stamp, but CurrentHyperlink is still cleared
            // before closing.
            if (!trueChildren.Any())//pridane kvuli LabelStrategy
            {
                state.CurrentHyperlink = string.Empty;
                state.CloseElement();
                return state;
            }
            var lastPhrase = trueChildren.Last();
            var trr = FindTextRunRule(settings.TransformationRules, lastPhrase.Style.UiName);
            // A rule whose local name is "*" keeps the style's display name as the element name,
            // so the comparison must use that name, encoded as UpdateName encodes it.
            var expectedName = trr.LocalName == Asterisk ? NonTerminalElement.EncodeTagName(lastPhrase.Style.UiName) : trr.LocalName;
            // Walks backwards from the last run while runs carry the expected name and have no
            // target yet. It stops at a run with another name, a run already stamped, or a sibling
            // that is not a TextRunElement, because the as cast yields null. For example, runs
            // named em, link, link with expected name "link" stamp the last two only.
            for (; lastPhrase != null && lastPhrase.LocalName == expectedName && lastPhrase.Attributes.All(a => a.LocalName != "target"); lastPhrase = lastPhrase.PreviousSibling as TextRunElement)
            {
                lastPhrase.AddAttribute("target", state.CurrentHyperlink); // zde bylo potřeba `CurrentHyberlink`, nikoliv `hyperlink`!!! pozor na tný rozdíl!
            }
            // Cleared so that runs after the hyperlink do not pick up its target.
            state.CurrentHyperlink = string.Empty;
            state.CloseElement();
            return state;
        }
    }
}
