/*
 * Pairs the image rule with a SkipRule that decides whether images are skipped. A null image rule
 * falls back to the default image rule, and the skip value is stored as given. Defaults and
 * Skipping give preset pairs with the default image rule that differ only in Skip, and their
 * Validate returns success directly.
 */
using System.Collections.Generic;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Image;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Image {
    public class ImageRules : IImageRules {
        public ImageRules(IImageRule ImageRule, SkipRule skip) {
            Skip = skip;
            // The parameter shares the property's name, so this. is what selects the property;
            // without it the parameter would be assigned to itself.
            this.ImageRule = ImageRule ?? Defaults.ImageRule;
        }

        /// <summary>
        ///     Gets default implementation.
        /// </summary>
        public static IImageRules Defaults => new DefaultImageRules();

        /// <summary>
        ///     Gets default skipped image rules.
        /// </summary>
        public static IImageRules Skipping => new SkippingImageRules();

        public IImageRule ImageRule { get; }
        public SkipRule Skip { get; }

        /// <summary>
        /// Returns only the image rule's results, in a new list even when there are none.
        /// </summary>
        public IReadOnlyCollection<IValidationResult> Validate() {
            var validationResults = new List<IValidationResult>();

            validationResults.AddRange(ImageRule.Validate());

            return validationResults;
        }

        private class DefaultImageRules : IImageRules {
            public IImageRule ImageRule => Image.ImageRule.Defaults;
            public SkipRule Skip => SkipRule.NotSkipped;

            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
        }
        /// <summary>
        /// Matches DefaultImageRules except that Skip is Skipped.
        /// </summary>
        private class SkippingImageRules : IImageRules {
            public IImageRule ImageRule => Image.ImageRule.Defaults;
            public SkipRule Skip => SkipRule.Skipped;

            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
        }
    }
}
