/*
 * Top of the element tree, named by the root rules; each rule attribute is added unnamespaced, and
 * a repeated name keeps its first value.
 */
namespace DocxToXml.Core.Docx.Elements
{
    using TransformationRules.Abstractions;

    internal sealed class RootElement : NonTerminalElement
    {
        public RootElement(IRootRules rules)
            : base(rules.Prefix, rules.LocalName, rules.Namespace)
        {
            foreach (var attribute in rules.Attributes)
                AddAttribute(attribute.LocalName, attribute.Value);
        }
    }
}
