/*
 * Bundles the table, row and cell rules with one skip setting that covers tables as a whole.
 */
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    public interface ITableRules : IValidatableObject
    {
        ITableRule TableRule { get; }

        ITableRowRule TableRowRule { get; }

        ITableCellRule TableCellRule { get; }

        SkipRule Skip { get; }
    }
}
