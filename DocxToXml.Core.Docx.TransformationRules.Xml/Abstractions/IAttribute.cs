using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    /// <summary>
    /// An attribute a rule adds to its element.
    /// </summary>
    public interface IAttribute : IValidatableObject
    {
        string LocalName { get; }

        string Value { get; }
    }
}
