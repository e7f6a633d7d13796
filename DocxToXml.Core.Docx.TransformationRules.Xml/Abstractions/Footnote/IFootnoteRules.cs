using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote
{
    /// <summary>
    /// One skip setting covers footnotes and endnotes.
    /// </summary>
    public interface IFootnoteRules : IValidatableObject
    {
        IFootnoteReferenceRule FootnoteReferenceRule { get; }

        IFootnoteRule FootnoteRule { get; }

        SkipRule Skip { get; }
    }
}
