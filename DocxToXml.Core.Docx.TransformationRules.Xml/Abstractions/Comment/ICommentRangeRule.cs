using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment
{
    /// <summary>
    /// Names the element that marks the start, end or point of a commented range.
    /// </summary>
    public interface ICommentRangeRule : IValidatableObject
    {
        string Prefix { get; }

        string LocalName { get; }

        string Namespace { get; }
    }
}
