using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment
{
    /// <summary>
    /// Names the element written for a comment.
    /// </summary>
    public interface ICommentRule : IValidatableObject
    {
        string Prefix { get; }

        string LocalName { get; }

        string Namespace { get; }
    }
}
