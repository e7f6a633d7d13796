using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    /// <summary>
    /// An empty cell gets EmptyCellText as its text.
    /// </summary>
    public interface ITableCellRule : IValidatableObject
    {
        string Prefix { get; }

        string LocalName { get; }

        string Namespace { get; }

        string EmptyCellText { get; }

        bool NumberElements { get; }
    }
}
