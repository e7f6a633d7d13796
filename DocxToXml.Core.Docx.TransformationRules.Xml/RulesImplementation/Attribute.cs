namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation
{
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;

    using DocxToXml.Core.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions;
    using DocxToXml.Core.Validations;

    /// <summary>
    /// Attribute is a mutable struct so XmlSerializer can fill it through the setters. Only
    /// LocalName is checked; any value string, null included, passes validation.
    /// </summary>
    public struct Attribute : IAttribute, IValidatableObject
    {
        public Attribute(string name, string value)
        {
            this.LocalName = name;
            this.Value = value;
        }

        [XmlAttribute(AttributeName = "name")]
        public string LocalName { get; set; }

        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }

        public IReadOnlyCollection<IValidationResult> Validate()
        {
            var results = new List<IValidationResult>();

            try
            {
                // VerifyName throws XmlException for a name that is not a valid XML name, and an
                // ArgumentException for a null or empty one. The exception is turned into a
                // validation result, so Validate reports problems instead of throwing.
                XmlConvert.VerifyName(this.LocalName);
            }
            catch (System.Exception e) when (e is XmlException || e is System.ArgumentException)
            {
                results.Add(
                    ValidationResult.Factory.Create(
                        "The member is not a valid name according to the W3C Extended Markup Language recommendation.",
                        new[] { nameof(Attribute.LocalName) }));
            }

            return results;
        }
    }
}
