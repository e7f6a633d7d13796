/*
 * Groups the comment rule and the comment-range rule with one skip setting, validated as a unit.
 */
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment
{
    public interface ICommentRules : IValidatableObject
    {
        ICommentRule CommentRule { get; }

        ICommentRangeRule CommentRangeRule { get; }

        SkipRule Skip { get; }
    }
}
