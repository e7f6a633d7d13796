/*
 * Describes how table rows are named in the output XML: prefix, namespace, local name and a
 * NumberElements flag, with null strings replaced from a freshly built DefaultTableRowRule.
 * Validate returns a list instead of throwing and adds at most one entry, for LocalName.
 */
namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation
{
    using System.Collections.Generic;
    using System.Xml;

    using DocxToXml.Core.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions;
    using DocxToXml.Core.Validations;

    public class TableRowRule : ITableRowRule
    {
        public TableRowRule(string prefix, string localName, string ns, bool numberElements)
        {
            // Null strings fall back to the default row rule: an empty prefix and namespace, and
            // the name "element".
            this.Prefix = prefix ?? TableRowRule.Defaults.Prefix;
            this.LocalName = localName ?? TableRowRule.Defaults.LocalName;
            this.Namespace = ns ?? TableRowRule.Defaults.Namespace;
            // NumberElements is copied as given; a bool has no null to fall back from, so a
            // caller's false and the default's false look the same.
            this.NumberElements = numberElements;
        }

        public static ITableRowRule Defaults => new DefaultTableRowRule();

        public string Prefix { get; }

        public string LocalName { get; }

        public string Namespace { get; }

        public bool NumberElements { get; }

        public IReadOnlyCollection<IValidationResult> Validate()
        {
            var results = new List<IValidationResult>();

            // Only LocalName is checked for rows. Namespace is not checked, so an empty one is
            // accepted.
            try
            {
                // An empty LocalName throws ArgumentException and one such as "row 1" throws
                // XmlException because of the space; both become the same validation result.
                XmlConvert.VerifyName(this.LocalName);
            }
            catch (System.Exception e) when (e is XmlException || e is System.ArgumentException)
            {
                results.Add(ValidationResult.Factory.Create(
                    "The member is not a valid name according " +
                    "to the W3C Extended Markup Language recommendation.",
                    new[] { nameof(TableRowRule.LocalName) }));
            }

            return results;
        }

        private class DefaultTableRowRule : ITableRowRule
        {
            public string Prefix => string.Empty;

            public string LocalName => "element";

            public string Namespace => string.Empty;

            public bool NumberElements => false;

            /// <summary>
            /// The default never reports a problem.
            /// </summary>
            public IReadOnlyCollection<IValidationResult> Validate() => ValidationResult.Success;
        }
    }
}
