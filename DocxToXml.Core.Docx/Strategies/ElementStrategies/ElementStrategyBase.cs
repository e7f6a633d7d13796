using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.Entities;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    public abstract class ElementStrategyBase : IElementStrategy
    {
        /// <summary>
        ///     Name of global rule. Global rule will be applied, if local (style specific) is not found.
        /// </summary>
        protected const string Asterisk = "*";

        public abstract IDocxTransformationState Process(System.Xml.XmlReader reader, System.Xml.XmlWriter writer, IDocxTransformationSettings settings,
            IDocxTransformationState state, INodeStrategyManager nodeStrategyManager);

        /// <summary>
        /// Returns false only for null when nullIsFalse is set; otherwise null means true.
        /// Comparison is case-sensitive, so "True" counts as false.
        /// </summary>
        protected static bool IsAttributeValueTrue(string attributeValue, bool nullIsFalse)
        {
            if (nullIsFalse && attributeValue == null)
            {
                return false;
            }
            return attributeValue == null || attributeValue == "1" || attributeValue == "on" || attributeValue == "true";
        }

        /// <summary>
        ///     Finds text run rule or returns rule with default values.
        /// </summary>
        /// <param name="transformationRules">Transformation rules.</param>
        /// <param name="id">Id (key) of rule to find.</param>
        /// <returns>`ITextRunRule` instance.</returns>
        protected ITextRunRule FindTextRunRule(IDocxTransformationRules transformationRules, string id)
        {
            var trr = transformationRules.TextRunRules;
            // The style-specific rule is tried first and the "*" rule only when none is found, so
            // a rule mapped to a style is never hidden by the global one.
            trr.TryGetValue(id, out var textRunRule); // neměnit pořadí IFs. Mapování stylu by nemělo být schované.
            if (textRunRule == null && trr.ContainsKey(Asterisk))
            {
                trr.TryGetValue(Asterisk, out textRunRule);
            }
            return textRunRule ?? TextRunRule.Defaults;
        }

        /// <summary>
        ///     Finds paragraph rule or returns rule with default values.
        /// </summary>
        /// <param name="transformationRules">Transformation rules.</param>
        /// <param name="id">Id (key) of rule to find.</param>
        /// <returns>`IParagraphRule` instance.</returns>
        protected IParagraphRule FindParagraphRule(IDocxTransformationRules transformationRules, string id)
        {
            var pr = transformationRules.ParagraphRules;
            pr.TryGetValue(id, out var paragraphRule); // neměnit pořadí IFs. Mapování stylu by nemělo být schované.
            if (paragraphRule == null && pr.ContainsKey(Asterisk))
            {
                pr.TryGetValue(Asterisk, out paragraphRule);
            }
            return paragraphRule ?? ParagraphRule.Defaults;
        }

        /// <summary>
        /// When the settings ask for style names as attributes, adds the style's UI name and type.
        /// </summary>
        protected static void AddStyleAttributes(IDocxTransformationSettings settings, NonTerminalElement element, IStyle style)
        {
            if (!settings.StyleNamesAsAttributes)
            {
                return;
            }

            element.AddAttribute("styleName", style.UiName);
            element.AddAttribute("styleType", style.Type.ToString());
        }

        /// <summary>
        /// Relinks the siblings on both sides before detaching, so the sibling chain has no gap.
        /// </summary>
        protected void RemoveElement(IElement element)
        {
            var previousSibling = element.PreviousSibling;
            var nextSibling = element.NextSibling;
            if (previousSibling != null)
            {
                previousSibling.NextSibling = nextSibling;
            }
            if (nextSibling != null)
            {
                nextSibling.PreviousSibling = previousSibling;
            }
            // Throws when the element has no parent.
            element.Parent.RemoveChildElement(element);
        }
    }
}
