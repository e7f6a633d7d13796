/*
 * Groups the footnote reference and footnote rule DTOs with a skip attribute under the footnotes
 * element, converting the group to and from IFootnoteRules.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Footnote;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Footnote
{
    public class FootnoteRulesDto
    {
        [XmlElement(ElementName = "footnoteReference")]
        public FootnoteReferenceRuleDto FootnoteReferenceRule { get; set; }

        [XmlElement(ElementName = "footnote")]
        public FootnoteRuleDto FootnoteRule { get; set; }

        [XmlAttribute("skip")]
        public SkipRule Skip { get; set; }
       
        public FootnoteRulesDto()
        {

        }

        /// <summary>
        /// Both sub-rules must be non-null, since their DTO constructors throw
        /// ArgumentNullException otherwise; Skip is copied as is.
        /// </summary>
        public FootnoteRulesDto(IFootnoteRules rules)
        {
            if (rules == null)
            {
                throw new ArgumentNullException(nameof(rules));
            }

            FootnoteReferenceRule = new FootnoteReferenceRuleDto(rules.FootnoteReferenceRule);
            FootnoteRule = new FootnoteRuleDto(rules.FootnoteRule);
            Skip = rules.Skip;
        }

        public IFootnoteRules ToFootnoteRules()
        {
            // When loading, a missing footnoteReference or footnote element leaves its DTO null,
            // and the ?. hands null to FootnoteRules; the footnote DTO's converter is the method
            // named ToFootnoteRules.
            return new FootnoteRules(FootnoteReferenceRule?.ToFootnoteReferenceRule(), FootnoteRule?.ToFootnoteRules(), Skip);
        }
    }
}
