/*
 * Holds the prefix, local name and namespace of the element used for a comment range. The
 * constructor keeps each non-null argument as given, even an empty string, and takes only null
 * ones from the private default, whose prefix and namespace are empty and whose local name is
 * "element". Validate always reports success and checks none of the values.
 */
using System;
using System.Collections.Generic;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Comment {
    public class CommentRangeRule : ICommentRangeRule {
        public CommentRangeRule(string prefix, string localName, string ns) {
            // Each read of Defaults builds a new default object, and the three values it returns
            // are fixed strings.
            Prefix = prefix ?? Defaults.Prefix;
            LocalName = localName ?? Defaults.LocalName;
            Namespace = ns ?? Defaults.Namespace;
        }

        /// <summary>
        ///     Gets default implementation.
        /// </summary>
        public static ICommentRangeRule Defaults => new DefaultCommentRangeRule();

        public string Prefix { get; }
        public string LocalName { get; }
        public string Namespace { get; }

        public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;

        private class DefaultCommentRangeRule : ICommentRangeRule {
            public string Prefix => String.Empty;
            public string LocalName => @"element";
            public string Namespace => String.Empty;

            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
        }
    }
}
