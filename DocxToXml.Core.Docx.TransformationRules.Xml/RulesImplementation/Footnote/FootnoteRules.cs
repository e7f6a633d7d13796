/*
 * Groups the footnote reference rule and the footnote rule with a SkipRule that decides whether
 * footnotes are skipped. Null rule arguments fall back to the default reference and footnote
 * rules, and the skip value is stored as given. Defaults and Skipping give preset groups that
 * share the default inner rules and differ only in Skip; their Validate returns success without
 * asking the inner rules.
 */
using System.Collections.Generic;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Footnote {
    public class FootnoteRules : IFootnoteRules {
        public FootnoteRules(IFootnoteReferenceRule footnoteReferenceRule, IFootnoteRule footnoteRule, SkipRule skip) {
            // Skip is stored without a fallback; it is set before the rules, but the three
            // assignments are independent, so their order does not matter.
            Skip = skip;
            this.FootnoteReferenceRule = footnoteReferenceRule ?? Defaults.FootnoteReferenceRule;
            this.FootnoteRule = footnoteRule ?? Defaults.FootnoteRule;
        }

        /// <summary>
        ///     Gets default implementation.
        /// </summary>
        public static IFootnoteRules Defaults => new DefaultFootnoteRules();

        /// <summary>
        ///     Gets default skipped footnote rules.
        /// </summary>
        public static IFootnoteRules Skipping => new SkippingFootnoteRules();

        public IFootnoteReferenceRule FootnoteReferenceRule { get; }
        public IFootnoteRule FootnoteRule { get; }
        public SkipRule Skip { get; }

        /// <summary>
        /// Results are concatenated, reference rule first and footnote rule second, so an empty
        /// list means both passed.
        /// </summary>
        public IReadOnlyCollection<IValidationResult> Validate() {
            var validationResults = new List<IValidationResult>();

            validationResults.AddRange(FootnoteReferenceRule.Validate());
            validationResults.AddRange(FootnoteRule.Validate());

            return validationResults;
        }

        private class DefaultFootnoteRules : IFootnoteRules {
            public IFootnoteReferenceRule FootnoteReferenceRule => Footnote.FootnoteReferenceRule.Defaults;
            public IFootnoteRule FootnoteRule => Footnote.FootnoteRule.Defaults;
            public SkipRule Skip => SkipRule.NotSkipped;

            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
        }
        /// <summary>
        /// Matches DefaultFootnoteRules except that Skip is Skipped.
        /// </summary>
        private class SkippingFootnoteRules : IFootnoteRules {
            public IFootnoteReferenceRule FootnoteReferenceRule => Footnote.FootnoteReferenceRule.Defaults;
            public IFootnoteRule FootnoteRule => Footnote.FootnoteRule.Defaults;
            public SkipRule Skip => SkipRule.Skipped;

            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
        }
    }
}
