/*
 * Holds the settings for one paragraph rule: the output element's name, prefix and namespace, its
 * attributes, text replacements, merges, a skip mode, a WithoutTag flag and a style name. The
 * constructor replaces every null reference argument with the value from DefaultParagraphRule.
 * Validate first collects the results of each attribute, replacement and merge, then checks
 * LocalName as an XML name and Namespace as a URI reference. It reports problems as results
 * instead of throwing. By default a rule writes an element named "element" for style "*", with no
 * prefix, no namespace and no attributes.
 */
namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation
{
    using System.Collections.Generic;
    using System.Xml;

    using DocxToXml.Core.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions;
    using DocxToXml.Core.Validations;

    public class ParagraphRule : IParagraphRule
    {
        public ParagraphRule(
            IAttribute[] attributes,
            IReplacement[] replacements,
            IMerge[] merges,
            SkipRule skip,
            bool withoutTag,
            string name,
            string style,
            string ns,
            string prefix)
        {
            // Null arrays become new empty arrays, so the loops in Validate simply run zero times
            // for an omitted collection. Skip and withoutTag are value types and are stored as
            // passed.
            this.Attributes = attributes ?? ParagraphRule.Defaults.Attributes;
            this.Replacements = replacements ?? ParagraphRule.Defaults.Replacements;
            this.Skip = skip;
            this.WithoutTag = withoutTag;
            this.LocalName = name ?? ParagraphRule.Defaults.LocalName;
            // The style argument is stored as StyleUiName, and a null style becomes "*".
            this.StyleUiName = style ?? ParagraphRule.Defaults.StyleUiName;
            this.Namespace = ns ?? ParagraphRule.Defaults.Namespace;
            this.Prefix = prefix ?? ParagraphRule.Defaults.Prefix;
            this.Merges = merges ?? ParagraphRule.Defaults.Merges;
        }

        public static IParagraphRule Defaults => new DefaultParagraphRule();

        public IAttribute[] Attributes { get; }

        public IReplacement[] Replacements { get; }

        public IMerge[] Merges { get; }

        public SkipRule Skip { get; }

        public bool WithoutTag { get; }

        public string LocalName { get; }

        public string StyleUiName { get; }

        public string Prefix { get; }

        public string Namespace { get; }

        public IReadOnlyCollection<IValidationResult> Validate()
        {
            var results = new List<IValidationResult>();

            // Nested results come first, in the order attributes, replacements, merges, and each
            // item may add several results.
            foreach (var attribute in this.Attributes)
            {
                results.AddRange(attribute.Validate());
            }

            foreach (var replacement in this.Replacements)
            {
                results.AddRange(replacement.Validate());
            }

            foreach (var merge in this.Merges)
            {
                results.AddRange(merge.Validate());
            }

            try
            {
                // LocalName is never null after construction. However, an empty name makes
                // VerifyName throw an ArgumentException subtype, and a name such as "1para" that
                // begins with a digit throws XmlException. The filter catches both and turns them
                // into one result.
                XmlConvert.VerifyName(this.LocalName);
            }
            catch (System.Exception e) when (e is XmlException || e is System.ArgumentException)
            {
                results.Add(ValidationResult.Factory.Create(
                    "The member is not a valid name according " +
                    "to the W3C Extended Markup Language recommendation.",
                    new[] { nameof(ParagraphRule.LocalName) }));
            }

            try
            {
                // The namespace is a URI reference, so the default empty Namespace and a URI
                // such as "http://example.org/para" pass.
                _ = new System.Uri(this.Namespace, System.UriKind.RelativeOrAbsolute);
            }
            catch (System.UriFormatException)
            {
                // Namespace cannot be null here because the constructor replaced null with an
                // empty string. Only a string the Uri parser rejects reaches this branch.
                results.Add(ValidationResult.Factory.Create(
                    "The member is not a valid anyURI according " + 
                    "to the W3C XML Schema Part2: Datatypes recommendation.",
                    new[] { nameof(ParagraphRule.Namespace) }));
            }

            return results;
        }

        private class DefaultParagraphRule : IParagraphRule
        {
            public IAttribute[] Attributes => new IAttribute[0];

            public IReplacement[] Replacements => new IReplacement[0];

            public IMerge[] Merges => new IMerge[0];

            public SkipRule Skip => SkipRule.None;

            public bool WithoutTag => false;

            public string LocalName => "element";

            public string StyleUiName => "*";

            public string Prefix => string.Empty;

            public string Namespace => string.Empty;

            public IReadOnlyCollection<IValidationResult> Validate() => ValidationResult.Success;
        }
    }
}
