/*
 * Pairs a search text, What, with a replacement text, With, which XML serialization reads from
 * attributes of the same names. Validate checks only that the values are present and can report
 * both problems at once.
 */
namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using DocxToXml.Core.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions;
    using DocxToXml.Core.Validations;

    public struct Replacement : IReplacement
    {
        public Replacement(string what, string with)
        {
            this.What = what;
            this.With = with;
        }

        [XmlAttribute(AttributeName = "what")]
        public string What { get; set; }

        [XmlAttribute(AttributeName = "with")]
        public string With { get; set; }

        public IReadOnlyCollection<IValidationResult> Validate()
        {
            var results = new List<IValidationResult>();

            // What must be non-empty: What = "" or null adds "Member is empty.", while What = "a"
            // passes.
            if (string.IsNullOrEmpty(this.What))
            {
                results.Add(
                    ValidationResult.Factory.Create(
                        "Member is empty.",
                        new[] { nameof(Replacement.What) }));
            }

            // With is held to a weaker rule than What. An empty string is accepted, and only a
            // null With is reported as not specified.
            if (this.With == null)
            {
                results.Add(
                    ValidationResult.Factory.Create(
                        "Member is not specified.",
                        new[] { nameof(Replacement.With) }));
            }

            return results;
        }
    }
}
