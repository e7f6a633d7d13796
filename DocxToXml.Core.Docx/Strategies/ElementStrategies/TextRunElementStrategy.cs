/*
 * Builds text run elements on the transformation state. A start tag opens a TextRunElement with
 * the state's default character style and no name yet. At the end tag, the run's style selects a
 * text run rule. That rule names the element and may remove it; otherwise it rewrites the text,
 * adds attributes and style attributes, and sets merge and tag options before the element is
 * closed. Other node types leave the state unchanged.
 */
using System;
using System.Linq;
using System.Xml;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.Extensions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    internal sealed class TextRunElementStrategy : ElementStrategyBase
    {
        private const string ContentKeyword = "\\content";
        private const string StyleKeyword = "\\style";
        private const string Delimiter = "^";

        public override IDocxTransformationState Process(XmlReader reader, XmlWriter writer, IDocxTransformationSettings settings, IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    return ProcessElementNode(reader, settings, state);

                case XmlNodeType.EndElement:
                    return ProcessEndElementNode(settings, state);

                default:
                    return state;
            }
        }

        private IDocxTransformationState ProcessElementNode(XmlReader reader, IDocxTransformationSettings settings, IDocxTransformationState state)
        {
            var element = new TextRunElement(string.Empty,
                state.DefaultCharacterStyle.UiName, string.Empty)
            {
                Style = state.DefaultCharacterStyle
            };
            state.OpenElement(element);

            // An empty run such as <w:r/> produces no EndElement node, so the closing work runs
            // here at once.
            if (reader.IsEmptyElement)
            {
                ProcessEndElementNode(settings, state);
            }
            return state;
        }
        
        private IDocxTransformationState ProcessEndElementNode(IDocxTransformationSettings settings, IDocxTransformationState state)
        {
            var currentElement = state.CurrentElement.NearestAncestorIncludingSelf<TextRunElement>();
            var styleUiName = currentElement.Style.UiName;
            // The rule is chosen from Style as it stands at the end tag, not the default set when
            // the run opened.
            var textRunRule = FindTextRunRule(settings.TransformationRules, styleUiName);

            // An asterisk local name in the rule means the run is named after its style's UI name.
            var localname = textRunRule.LocalName == Asterisk ? currentElement.Style.UiName : textRunRule.LocalName;
            currentElement.UpdateName(textRunRule.Prefix, localname, textRunRule.Namespace);
            
            switch (textRunRule.Skip)
            {
                case SkipRule.Always:
                    RemoveElement(currentElement);
                    state.CloseElement();
                    return state;
                
                // WhenEmpty removes only runs whose element is Empty; a run with content is
                // handled like Never.
                case SkipRule.WhenEmpty when currentElement.Empty:
                    RemoveElement(currentElement);
                    state.CloseElement();
                    return state;
                
                case SkipRule.WhenEmpty:
                case SkipRule.Never:
                    if (textRunRule.Replacements.Length > 0)
                    {
                        foreach (var text in currentElement.GetChildren<TextElement>())
                        {
                            text.Text = text.Text.ApplyReplacements(textRunRule.Replacements);
                        }
                    }
                    foreach (var attrib in textRunRule.Attributes)
                    {
                        var attribValue = attrib.Value;
                        // "^\content" becomes the concatenated text of the TextElement children
                        // after replacements, and "^\style" the style UI name; other values are
                        // literal. For example, children " a" and "b " give " ab ", trimmed to
                        // "ab".
                        if (attribValue == Delimiter + ContentKeyword)
                        {
                            attribValue = string.Concat(currentElement.GetChildren<TextElement>().Select(x => x.Text));
                        } else if (attribValue == Delimiter + StyleKeyword)
                        {
                            attribValue = currentElement.Style.UiName;
                        }
                        // A run with no text therefore gets no content attribute.
                        if (!string.IsNullOrEmpty(attribValue))
                        {
                            currentElement.AddAttribute(attrib.LocalName, attribValue.Trim());
                        }
                    }
                    AddStyleAttributes(settings, currentElement, currentElement.Style);

                    break;
                default:
                    // Any SkipRule value outside the three handled throws.
                    throw new ArgumentOutOfRangeException();
            }

            // Removed runs return earlier and get neither Merges nor WithoutTag. A run whose rule
            // has no merges takes those of the asterisk rule.
            currentElement.Merges = textRunRule.Merges;
            if (!currentElement.Merges.Any())
            {
                var rule = FindTextRunRule(settings.TransformationRules, Asterisk);
                currentElement.Merges = rule.Merges;
            }
            currentElement.WithoutTag = textRunRule.WithoutTag;
            state.CloseElement();
            return state;
        }
    }
}
