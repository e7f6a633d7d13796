using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote
{
    /// <summary>
    /// Names the element written for a footnote reference and its mark.
    /// </summary>
    public interface IFootnoteReferenceRule : IValidatableObject
    {
        string Prefix { get; }

        string LocalName { get; }

        string Namespace { get; }
    }
}
