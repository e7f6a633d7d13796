/*
 * Table cell node whose prefix, local name and namespace come from its cell rule.
 */
namespace DocxToXml.Core.Docx.Elements
{
    using TransformationRules.Abstractions;

    internal sealed class TableCellElement : NonTerminalElement
    {
        public TableCellElement(ITableCellRule rule)
            : base(rule.Prefix, rule.LocalName, rule.Namespace)
        {
        }
    }
}
