/*
 * Holds the output settings for table cells: element prefix, local name, namespace, the text
 * written for empty cells and a NumberElements flag. Null strings passed to the constructor fall
 * back to DefaultTableCellRule, whose name is "element" and whose other strings are empty.
 * Validate returns its findings as a list rather than throwing.
 */
namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation
{
    using System.Collections.Generic;
    using System.Xml;

    using DocxToXml.Core.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions;
    using DocxToXml.Core.Validations;

    public class TableCellRule : ITableCellRule
    {
        public TableCellRule(
            string prefix,
            string localName,
            string ns,
            string emptyCellText,
            bool numberElements)
        {
            this.Prefix = prefix ?? TableCellRule.Defaults.Prefix;
            this.LocalName = localName ?? TableCellRule.Defaults.LocalName;
            this.Namespace = ns ?? TableCellRule.Defaults.Namespace;
            // A null emptyCellText becomes an empty string, so EmptyCellText is never null.
            // numberElements is a bool and is stored as passed.
            this.EmptyCellText = emptyCellText ?? TableCellRule.Defaults.EmptyCellText;
            this.NumberElements = numberElements;
        }

        /// <summary>
        /// Each read builds a new DefaultTableCellRule; the constructor reads it once for every
        /// null argument.
        /// </summary>
        public static ITableCellRule Defaults => new DefaultTableCellRule();

        public string Prefix { get; }
        public string LocalName { get; }
        public string Namespace { get; }
        public string EmptyCellText { get; }
        public bool NumberElements { get; }

        public IReadOnlyCollection<IValidationResult> Validate()
        {
            var results = new List<IValidationResult>();

            // Only LocalName is validated for cells. Prefix, Namespace and EmptyCellText accept
            // any value.
            try
            {
                // Since the constructor replaces null with "element", only an empty or malformed
                // name reaches the catch. For example, "cell 1" contains a space and makes
                // VerifyName throw XmlException.
                XmlConvert.VerifyName(this.LocalName);
            }
            catch (System.Exception e) when (e is XmlException || e is System.ArgumentException)
            {
                results.Add(ValidationResult.Factory.Create(
                    "The member is not a valid name according " +
                    "to the W3C Extended Markup Language recommendation.",
                    new[] { nameof(TableCellRule.LocalName) }));
            }

            return results;
        }

        private class DefaultTableCellRule : ITableCellRule
        {
            public string Prefix => string.Empty;

            public string LocalName => "element";

            public string Namespace => string.Empty;

            public string EmptyCellText => string.Empty;

            public bool NumberElements => false;

            /// <summary>
            /// The default rule reports success without running the LocalName check.
            /// </summary>
            public IReadOnlyCollection<IValidationResult> Validate() => ValidationResult.Success;
        }
    }
}
