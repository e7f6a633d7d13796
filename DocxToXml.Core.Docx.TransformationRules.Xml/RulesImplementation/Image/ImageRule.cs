/*
 * Holds the prefix, local name and namespace of the element used for an image. Null constructor
 * arguments are replaced by the private default's empty prefix and namespace and local name
 * "element", while non-null values, empty strings included, are kept. Validate always reports
 * success.
 */
using System;
using System.Collections.Generic;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Image;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Image {
    public class ImageRule : IImageRule {
        public ImageRule(string prefix, string localName, string ns) {
            // Every Defaults access builds a new default object whose values are fixed strings.
            Prefix = prefix ?? Defaults.Prefix;
            LocalName = localName ?? Defaults.LocalName;
            Namespace = ns ?? Defaults.Namespace;
        }

        /// <summary>
        ///     Gets default implementation.
        /// </summary>
        public static IImageRule Defaults => new DefaultImageRule();

        public string Prefix { get; }
        public string LocalName { get; }
        public string Namespace { get; }

        public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;

        private class DefaultImageRule : IImageRule {
            public string Prefix => String.Empty;
            public string LocalName => @"element";
            public string Namespace => String.Empty;

            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
        }
    }
}
