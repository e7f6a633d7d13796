/*
 * Describes how a table element is named in the output XML: prefix, local name, namespace and a
 * NumberElements flag, with null strings filled from a DefaultTableRule built anew on each read of
 * Defaults. Validate gathers at most one result, for LocalName, so callers get a list rather than
 * an exception.
 */
namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation
{
    using System.Collections.Generic;
    using System.Xml;

    using DocxToXml.Core.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions;
    using DocxToXml.Core.Validations;

    public class TableRule : ITableRule
    {
        public TableRule(string prefix, string localName, string ns, bool numberElements)
        {
            // Null strings fall back to the default table rule. NumberElements has no fallback
            // because it is a bool.
            this.Prefix = prefix ?? TableRule.Defaults.Prefix;
            this.LocalName = localName ?? TableRule.Defaults.LocalName;
            this.Namespace = ns ?? TableRule.Defaults.Namespace;
            this.NumberElements = numberElements;
        }

        public static ITableRule Defaults => new DefaultTableRule();

        public string Prefix { get; }

        public string LocalName { get; }

        public string Namespace { get; }

        public bool NumberElements { get; }

        public IReadOnlyCollection<IValidationResult> Validate()
        {
            var results = new List<IValidationResult>();

            // Only LocalName is checked for tables. Prefix and Namespace are not validated, so an
            // empty namespace passes.
            try
            {
                // "table" passes, while "2table" fails because a name cannot start with a digit,
                // and an empty string fails through ArgumentException.
                XmlConvert.VerifyName(this.LocalName);
            }
            catch (System.Exception e) when (e is XmlException || e is System.ArgumentException)
            {
                results.Add(ValidationResult.Factory.Create(
                    "The member is not a valid name according " +
                    "to the W3C Extended Markup Language recommendation.",
                    new[] { nameof(TableRule.LocalName) }));
            }

            return results;
        }

        private class DefaultTableRule : ITableRule
        {
            public string Prefix => string.Empty;

            public string LocalName => "element";

            public string Namespace => string.Empty;

            public bool NumberElements => false;

            /// <summary>
            /// Success is returned without checks; a TableRule built from all nulls holds the same
            /// values and also passes its own Validate.
            /// </summary>
            public IReadOnlyCollection<IValidationResult> Validate() => ValidationResult.Success;
        }
    }
}
