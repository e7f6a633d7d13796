using System;
using System.Collections.Generic;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Image;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    /// <summary>
    /// All rules of one conversion. Paragraph and text-run rules are keyed by the style's UI name,
    /// with "*" as the rule for any other style.
    /// </summary>
    public interface IDocxTransformationRules : IValidatableObject
    {
        DateTime LastUpdated { get; }

        IRootRules RootRules { get; }

        IDictionary<string, IParagraphRule> ParagraphRules { get; }

        IDictionary<string, ITextRunRule> TextRunRules { get; }

        IReplacement[] Replacements { get; }

        ITableRules TableRules { get; }

        ICommentRules CommentRules { get; }

        IFootnoteRules FootnoteRules { get; }

        IImageRules ImageRules { get; }
    }
}
