/*
 * Describes how a text run becomes an XML element: its attributes, replacements, merges, skip
 * setting, whether it is written without a tag, its element name parts and a style UI name. Null
 * arguments are replaced with values from a private default: empty arrays, local name "element",
 * style "*", and an empty prefix and namespace. Validate gathers problems rather than throwing,
 * collecting the results of every attribute, replacement and merge, then adding one result each
 * for an invalid local name and an invalid namespace.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Validations;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation {
    public class TextRunRule : ITextRunRule {
        /// <summary>
        /// skip and withoutTag are stored as given; every other null argument is read from a fresh
        /// default object, so a rule built from nulls gets empty arrays, the local name "element"
        /// and an empty namespace.
        /// </summary>
        public TextRunRule(IAttribute[] attributes, IReplacement[] replacements, IMerge[] merges, SkipRule skip, bool withoutTag, string name, string style, string ns, string prefix) {
            Attributes = attributes ?? Defaults.Attributes;
            Replacements = replacements ?? Defaults.Replacements;
            Merges = merges ?? Defaults.Merges;
            Skip = skip;
            WithoutTag = withoutTag;
            LocalName = name ?? Defaults.LocalName;
            StyleUiName = style ?? Defaults.StyleUiName;
            Namespace = ns ?? Defaults.Namespace;
            Prefix = prefix ?? Defaults.Prefix;
        }

        /// <summary>
        ///     Gets default implementation.
        /// </summary>
        public static ITextRunRule Defaults => new DefaultTextRunRule();

        public IAttribute[] Attributes { get; }
        public IReplacement[] Replacements { get; }
        public IMerge[] Merges { get; }
        public SkipRule Skip { get; }
        public bool WithoutTag { get; }
        public string LocalName { get; }
        public string StyleUiName { get; }
        public string Prefix { get; }
        public string Namespace { get; }

        /// <summary>
        /// Results follow the order of the checks: attribute, replacement and merge results in
        /// array order, then the name check, then the namespace check.
        /// </summary>
        public IReadOnlyCollection<IValidationResult> Validate() {
            var validationResults = new List<IValidationResult>();

            foreach (var attribute in Attributes) {
                validationResults.AddRange(attribute.Validate());
            }
            foreach (var replacement in Replacements) {
                validationResults.AddRange(replacement.Validate());
            }
            foreach (var merge in Merges) {
                validationResults.AddRange(merge.Validate());
            }

            // VerifyName throws XmlException on an invalid name and ArgumentException on an empty
            // one, so the exception is turned into a validation result that points at LocalName.
            try {
                // A name such as "run" or "w:r" passes, while "1run" fails because an XML name
                // cannot start with a digit.
                XmlConvert.VerifyName(LocalName);
            }
            catch (System.Exception e) when (e is XmlException || e is ArgumentException) {
                validationResults.Add(ValidationResult.Factory.Create("The member is not a valid name according to the W3C Extended Markup Language recommendation.", new[] {nameof(LocalName)}));
            }

            // Namespace is checked as a URI reference, so the empty default namespace and a URI
            // such as "http://example.org/run" pass.
            try {
                _ = new Uri(Namespace, UriKind.RelativeOrAbsolute);
            }
            catch (UriFormatException) {
                validationResults.Add(ValidationResult.Factory.Create("The member is not a valid anyURI according to the W3C XML Schema Part2: Datatypes recommendation.", new[] { nameof(Namespace) }));
            }

            return validationResults;
        }

        private class DefaultTextRunRule : ITextRunRule {
            /// <summary>
            /// Each read returns a new zero-length array, so defaults given to the constructor are
            /// never shared between instances.
            /// </summary>
            public IAttribute[] Attributes => new IAttribute[0];
            public IReplacement[] Replacements => new IReplacement[0];
            public IMerge[] Merges => new IMerge[0];
            public SkipRule Skip => SkipRule.NotSkipped;
            public bool WithoutTag => false;
            public string LocalName => @"element";
            /// <summary>
            /// StyleUiName is not examined by Validate, so any string, this one included, is
            /// accepted.
            /// </summary>
            public string StyleUiName => @"*";
            public string Prefix => String.Empty;
            public string Namespace => String.Empty;
            /// <summary>
            /// Returns success directly, without the name and namespace checks that the public
            /// Validate runs on the same values.
            /// </summary>
            public IReadOnlyCollection<IValidationResult> Validate() => ValidationResult.Success;
        }
    }
}
