/*
 * Names the element written for each table, and whether tables get a number attribute.
 */
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    public interface ITableRule : IValidatableObject
    {
        string Prefix { get; }

        string LocalName { get; }

        string Namespace { get; }

        bool NumberElements { get; }
    }
}
