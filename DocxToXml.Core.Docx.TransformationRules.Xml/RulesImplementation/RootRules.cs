/*
 * Holds the root element settings: prefix, local name, namespace and attributes, with each null
 * constructor argument replaced by the matching value of a freshly built DefaultRootRules.
 * Validate gathers problems from every attribute and from the name and namespace checks into one
 * list instead of throwing, so an empty list means every check passed.
 */
namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation
{
    using System.Collections.Generic;
    using System.Xml;

    using DocxToXml.Core.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions;
    using DocxToXml.Core.Validations;

    public class RootRules : IRootRules
    {
        public RootRules(string prefix, string localName, string ns, IAttribute[] attributes)
        {
            // Each read of Defaults creates a new DefaultRootRules, so a call with four nulls
            // yields prefix "", name "element", namespace "" and a new empty attribute array.
            this.Prefix = prefix ?? RootRules.Defaults.Prefix;
            this.LocalName = localName ?? RootRules.Defaults.LocalName;
            this.Namespace = ns ?? RootRules.Defaults.Namespace;
            this.Attributes = attributes ?? RootRules.Defaults.Attributes;
        }

        public static IRootRules Defaults => new DefaultRootRules();

        public IAttribute[] Attributes { get; }

        public string Prefix { get; }

        public string Namespace { get; }

        public string LocalName { get; }

        /// <summary>
        /// Attribute results come first, then the Namespace check, then the LocalName check.
        /// </summary>
        public IReadOnlyCollection<IValidationResult> Validate()
        {
            var results = new List<IValidationResult>();

            // Attributes is never null after construction; an empty array adds nothing, and each
            // attribute's results are appended in array order.
            foreach (var attribute in this.Attributes)
            {
                results.AddRange(attribute.Validate());
            }

            try
            {
                // The namespace is a URI reference, so root rules built with a null ns inherit
                // the empty default and pass, and so does a URI such as "http://example.org/book".
                // Prefix is never checked.
                _ = new System.Uri(this.Namespace, System.UriKind.RelativeOrAbsolute);
            }
            catch (System.UriFormatException)
            {
                results.Add(ValidationResult.Factory.Create(
                    "The member is not a valid anyURI according " +
                    "to the W3C XML Schema Part2: Datatypes recommendation.",
                    new[] { nameof(RootRules.Namespace) }));
            }

            try
            {
                // An empty LocalName throws ArgumentException and one such as "1root" throws
                // XmlException, because a name cannot start with a digit; both give the same
                // result.
                XmlConvert.VerifyName(this.LocalName);
            }
            catch (System.Exception e) when (e is XmlException || e is System.ArgumentException)
            {
                results.Add(ValidationResult.Factory.Create(
                    "The member is not a valid name according " +
                    "to the W3C Extended Markup Language recommendation.",
                    new[] { nameof(RootRules.LocalName) }));
            }

            return results;
        }

        private class DefaultRootRules : IRootRules
        {
            public IAttribute[] Attributes => new IAttribute[0];

            public string Prefix => string.Empty;

            public string Namespace => string.Empty;

            public string LocalName => "element";

            /// <summary>
            /// The default reports success without running checks.
            /// </summary>
            public IReadOnlyCollection<IValidationResult> Validate() => ValidationResult.Success;
        }
    }
}
