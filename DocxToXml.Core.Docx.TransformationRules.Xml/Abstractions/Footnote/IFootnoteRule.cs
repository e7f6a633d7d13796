using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote
{
    /// <summary>
    /// Names the element written for a footnote body.
    /// </summary>
    public interface IFootnoteRule : IValidatableObject
    {
        string Prefix { get; }

        string LocalName { get; }

        string Namespace { get; }
    }
}
