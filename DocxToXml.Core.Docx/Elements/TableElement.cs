/*
 * Table node named by the prefix, local name and namespace of its rule.
 */
namespace DocxToXml.Core.Docx.Elements
{
    using TransformationRules.Abstractions;

    internal sealed class TableElement : NonTerminalElement
    {
        public TableElement(ITableRule rule)
            : base(rule.Prefix, rule.LocalName, rule.Namespace)
        {
        }
    }
}
