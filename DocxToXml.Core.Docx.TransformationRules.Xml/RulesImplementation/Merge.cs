/*
 * Describes one merge setting that XML serialization reads from the "with" and "forName"
 * attributes. Its default merges with MergeElement.None under the name "*", and Validate accepts
 * every value.
 */
namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using DocxToXml.Core.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Abstractions;
    using DocxToXml.Core.Validations;

    public struct Merge : IMerge
    {
        public Merge(MergeElement mergeElement, string style)
        {
            this.MergeElement = mergeElement;
            // The style parameter is stored in Name and serialized as forName. A null style falls
            // back to "*" from DefaultMerge, while mergeElement, being an enum, is kept as passed.
            this.Name = style ?? Merge.Defaults.Name;
        }

        public static IMerge Defaults => new DefaultMerge();

        [XmlAttribute(AttributeName = "with")]
        public MergeElement MergeElement { get; set; }

        [XmlAttribute(AttributeName = "forName")]
        public string Name { get; set; }

        public IReadOnlyCollection<IValidationResult> Validate() => ValidationResult.Success;

        private struct DefaultMerge : IMerge
        {
            public MergeElement MergeElement => MergeElement.None;

            public string Name => "*";

            public IReadOnlyCollection<IValidationResult> Validate() => ValidationResult.Success;
        }
    }
}
