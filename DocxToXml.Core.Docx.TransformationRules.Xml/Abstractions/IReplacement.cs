using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    /// <summary>
    /// Text What is replaced by With.
    /// </summary>
    public interface IReplacement : IValidatableObject
    {
        string What { get; }

        string With { get; }
    }
}
