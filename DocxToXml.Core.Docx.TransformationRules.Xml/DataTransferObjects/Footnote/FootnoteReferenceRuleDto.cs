/*
 * Holds the footnote reference rule's prefix, local name and namespace as XML attributes, copied
 * from an IFootnoteReferenceRule for writing and turned into a FootnoteReferenceRule after
 * reading.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Footnote;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Footnote
{
    public class FootnoteReferenceRuleDto
    {
        [XmlAttribute("prefix")]
        public string Prefix { get; set; }

        [XmlAttribute("localName")]
        public string LocalName { get; set; }

        [XmlAttribute("namespace")]
        public string Namespace { get; set; }

        public FootnoteReferenceRuleDto()
        {

        }

        /// <summary>
        /// A null rule throws ArgumentNullException, which is how FootnoteRulesDto fails when its
        /// rule set has no reference rule; null strings inside the rule are copied as they are and
        /// then omitted from the XML.
        /// </summary>
        public FootnoteReferenceRuleDto(IFootnoteReferenceRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule));
            }

            Prefix = rule.Prefix;
            LocalName = rule.LocalName;
            Namespace = rule.Namespace;
        }

        public IFootnoteReferenceRule ToFootnoteReferenceRule()
        {
            return new FootnoteReferenceRule(Prefix, LocalName, Namespace);
        }
    }
}
