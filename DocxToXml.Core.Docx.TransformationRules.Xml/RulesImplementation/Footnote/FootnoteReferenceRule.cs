/*
 * Holds the prefix, local name and namespace of the element used for a footnote reference. The
 * constructor keeps each non-null argument, including an empty string, and replaces only null ones
 * with the private default's empty prefix, empty namespace and local name "element". Validate
 * always reports success and checks nothing.
 */
using System;
using System.Collections.Generic;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Footnote {
    public class FootnoteReferenceRule : IFootnoteReferenceRule {
        public FootnoteReferenceRule(string prefix, string localName, string ns) {
            // Each Defaults access builds a new default object whose values are fixed strings.
            Prefix = prefix ?? Defaults.Prefix;
            LocalName = localName ?? Defaults.LocalName;
            Namespace = ns ?? Defaults.Namespace;
        }

        /// <summary>
        ///     Gets default implementation.
        /// </summary>
        public static IFootnoteReferenceRule Defaults => new DefaultFootnoteReferenceRule();

        public string Prefix { get; }
        public string LocalName { get; }
        public string Namespace { get; }

        public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;

        private class DefaultFootnoteReferenceRule : IFootnoteReferenceRule {
            public string Prefix => String.Empty;
            public string LocalName => @"element";
            public string Namespace => String.Empty;

            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
        }
    }
}
