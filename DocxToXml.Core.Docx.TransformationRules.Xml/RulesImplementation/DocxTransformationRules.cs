/*
 * Holds one complete set of DOCX-to-XML transformation rules and gathers the validation results of
 * all its parts. The constructor keeps lastUpdated as given and swaps each null reference argument
 * for the matching member of a freshly built default set. Validate asks the nested rule objects
 * for their results and concatenates them into one list, so an empty list means nothing was
 * reported. The nested default set supplies built-in rules, empty collections and the current
 * time.
 */
namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation
{
    using System;
    using System.Collections.Generic;

    using DocxToXml.Core.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions.Image;
    using DocxToXml.Core.Validations;

    public sealed class DocxTransformationRules : IDocxTransformationRules
    {
        public DocxTransformationRules(
            DateTime lastUpdated,
            IRootRules rootRules,
            IDictionary<string, IParagraphRule> paragraphRules,
            IDictionary<string, ITextRunRule> textRunRules,
            IReplacement[] replacements,
            ITableRules tableRules,
            IFootnoteRules footnoteRules,
            ICommentRules commentRules,
            IImageRules imageRules)
        {
            this.LastUpdated = lastUpdated;
            // Each `Defaults` access constructs a new DefaultTransformationRules, so every null
            // argument gets its own default object. In particular, an omitted paragraph or text
            // run dictionary becomes a separate empty dictionary.
            this.RootRules = rootRules ?? DocxTransformationRules.Defaults.RootRules;
            this.ParagraphRules = paragraphRules ?? DocxTransformationRules.Defaults.ParagraphRules;
            this.TextRunRules = textRunRules ?? DocxTransformationRules.Defaults.TextRunRules;
            this.Replacements = replacements ?? DocxTransformationRules.Defaults.Replacements;
            this.TableRules = tableRules ?? DocxTransformationRules.Defaults.TableRules;
            this.FootnoteRules = footnoteRules ?? DocxTransformationRules.Defaults.FootnoteRules;
            this.CommentRules = commentRules ?? DocxTransformationRules.Defaults.CommentRules;
            this.ImageRules = imageRules ?? DocxTransformationRules.Defaults.ImageRules;
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new default set rather than returning a shared
        /// instance.
        /// </summary>
        public static IDocxTransformationRules Defaults => new DefaultTransformationRules();

        public DateTime LastUpdated { get; }

        public IRootRules RootRules { get; }

        public IDictionary<string, IParagraphRule> ParagraphRules { get; }

        public IDictionary<string, ITextRunRule> TextRunRules { get; }

        public IReplacement[] Replacements { get; }

        public ITableRules TableRules { get; }

        public ICommentRules CommentRules { get; }

        public IFootnoteRules FootnoteRules { get; }

        public IImageRules ImageRules { get; }

        public IReadOnlyCollection<IValidationResult> Validate()
        {
            // Results are appended in a fixed order: root, table, comment and footnote rules, then
            // paragraph rules, text run rules and replacements.
            var results = new List<IValidationResult>();

            // ImageRules is not validated.
            results.AddRange(this.RootRules.Validate());
            results.AddRange(this.TableRules.Validate());
            results.AddRange(this.CommentRules.Validate());
            results.AddRange(this.FootnoteRules.Validate());

            // Only the dictionary values are validated; the style keys used to look rules up are
            // not checked here.
            foreach (var paragraphRule in this.ParagraphRules.Values)
            {
                results.AddRange(paragraphRule.Validate());
            }

            foreach (var textRunRule in this.TextRunRules.Values)
            {
                results.AddRange(textRunRule.Validate());
            }

            // Replacements held at document level are validated separately from any replacements
            // inside individual paragraph rules.
            foreach (var replacement in this.Replacements)
            {
                results.AddRange(replacement.Validate());
            }

            return results;
        }

        private class DefaultTransformationRules : IDocxTransformationRules
        {
            /// <summary>
            /// Returns the current local time on every read, so two reads of the same default set
            /// can differ.
            /// </summary>
            public DateTime LastUpdated => DateTime.Now;

            public IRootRules RootRules => RulesImplementation.RootRules.Defaults;

            /// <summary>
            /// A new empty dictionary is created per read, so entries added to one copy never
            /// appear in another.
            /// </summary>
            public IDictionary<string, IParagraphRule> ParagraphRules =>
                new Dictionary<string, IParagraphRule>(0);

            public IDictionary<string, ITextRunRule> TextRunRules =>
                new Dictionary<string, ITextRunRule>(0);

            public IReplacement[] Replacements => new IReplacement[0];

            public ITableRules TableRules => RulesImplementation.TableRules.Defaults;

            public ICommentRules CommentRules => RulesImplementation.Comment.CommentRules.Defaults;

            public IFootnoteRules FootnoteRules => RulesImplementation.Footnote.FootnoteRules.Defaults;

            public IImageRules ImageRules => RulesImplementation.Image.ImageRules.Defaults;

            /// <summary>
            /// Reports success at once and does not call Validate on any of the default members it
            /// exposes.
            /// </summary>
            public IReadOnlyCollection<IValidationResult> Validate() => ValidationResult.Success;
        }
    }
}
