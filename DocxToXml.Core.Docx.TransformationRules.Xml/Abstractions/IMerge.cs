using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    /// <summary>
    /// Merges an element with a sibling named Name; "*" stands for the element's own name.
    /// </summary>
    public interface IMerge : IValidatableObject
    {
        MergeElement MergeElement { get; }

        string Name { get; }
    }
}
