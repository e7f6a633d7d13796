/*
 * Table row node named by the prefix, local name and namespace of its rule.
 */
namespace DocxToXml.Core.Docx.Elements
{
    using TransformationRules.Abstractions;

    internal sealed class TableRowElement : NonTerminalElement
    {
        public TableRowElement(ITableRowRule rule)
            : base(rule.Prefix, rule.LocalName, rule.Namespace)
        {
        }
    }
}
