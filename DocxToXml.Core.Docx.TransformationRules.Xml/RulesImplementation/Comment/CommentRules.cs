/*
 * Groups the comment rule and the comment range rule with a SkipRule that decides whether comments
 * are skipped. Null rule arguments are replaced by the default comment and range rules, while the
 * skip value is stored as given. Defaults and Skipping give ready-made groups that differ only in
 * their Skip value, and their Validate returns success without asking the inner rules.
 */
using System.Collections.Generic;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Comment {
    public class CommentRules : ICommentRules {
        public CommentRules(ICommentRule commentRule, ICommentRangeRule commentRangeRule, SkipRule skip) {
            this.CommentRule = commentRule ?? Defaults.CommentRule;
            this.CommentRangeRule = commentRangeRule ?? Defaults.CommentRangeRule;
            // Skip has no fallback, unlike the two rules above.
            Skip = skip;
        }

        /// <summary>
        ///     Gets default implementation.
        /// </summary>
        public static ICommentRules Defaults => new DefaultCommentRules();

        /// <summary>
        ///     Gets default skipped comment.
        /// </summary>
        public static ICommentRules Skipping => new SkipCommentRules();

        public ICommentRule CommentRule { get; }
        public ICommentRangeRule CommentRangeRule { get; }
        public SkipRule Skip { get; }

        /// <summary>
        /// Results are concatenated, comment rule first and range rule second, so an empty list
        /// means both inner rules passed.
        /// </summary>
        public IReadOnlyCollection<IValidationResult> Validate() {
            var validationResults = new List<IValidationResult>();

            validationResults.AddRange(CommentRule.Validate());
            validationResults.AddRange(CommentRangeRule.Validate());

            return validationResults;
        }

        private class DefaultCommentRules : ICommentRules {
            public ICommentRule CommentRule => Comment.CommentRule.Defaults;
            public ICommentRangeRule CommentRangeRule => Comment.CommentRangeRule.Defaults;
            public SkipRule Skip => SkipRule.NotSkipped;

            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
        }
        /// <summary>
        /// Uses the same default inner rules as DefaultCommentRules; only Skip differs, being
        /// Skipped.
        /// </summary>
        private class SkipCommentRules : ICommentRules {
            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
            public ICommentRule CommentRule => Comment.CommentRule.Defaults;
            public ICommentRangeRule CommentRangeRule => Comment.CommentRangeRule.Defaults;
            public SkipRule Skip => SkipRule.Skipped;
        }
    }
}
