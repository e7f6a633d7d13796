/*
 * Holds the prefix, local name and namespace of the element used for a comment. Only null
 * constructor arguments fall back to the private default, which has an empty prefix and namespace
 * and the local name "element", so an empty string passed in is kept. Validate always reports
 * success without checking the values.
 */
using System;
using System.Collections.Generic;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Comment {
    public class CommentRule : ICommentRule {
        public CommentRule(string prefix, string localName, string ns) {
            // Every Defaults access here creates a fresh default object just to read one constant.
            Prefix = prefix ?? Defaults.Prefix;
            LocalName = localName ?? Defaults.LocalName;
            Namespace = ns ?? Defaults.Namespace;
        }

        /// <summary>
        ///     Gets default implementation.
        /// </summary>
        public static ICommentRule Defaults => new DefaultCommentRule();

        public string Prefix { get; }
        public string LocalName { get; }
        public string Namespace { get; }

        public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;

        private class DefaultCommentRule : ICommentRule {
            public string Prefix => String.Empty;
            public string LocalName => @"element";
            public string Namespace => String.Empty;

            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
        }
    }
}
