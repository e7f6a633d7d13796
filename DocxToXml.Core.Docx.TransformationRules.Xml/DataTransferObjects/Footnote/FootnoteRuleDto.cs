/*
 * Serializes a footnote rule as prefix, localName and namespace attributes, converting from
 * IFootnoteRule when saving and back to FootnoteRule when loading.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Footnote;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Footnote
{
    public class FootnoteRuleDto
    {
        [XmlAttribute("prefix")]
        public string Prefix { get; set; }

        [XmlAttribute("localName")]
        public string LocalName { get; set; }

        [XmlAttribute("namespace")]
        public string Namespace { get; set; }

        /// <summary>
        /// XmlSerializer needs this constructor; it creates the object this way and then sets each
        /// attribute it finds.
        /// </summary>
        public FootnoteRuleDto()
        {

        }

        public FootnoteRuleDto(IFootnoteRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule));
            }

            Prefix = rule.Prefix;
            LocalName = rule.LocalName;
            Namespace = rule.Namespace;
        }

        public IFootnoteRule ToFootnoteRules()
        {
            // Attributes absent from the footnote element arrive here as null and are passed on.
            return new FootnoteRule(Prefix, LocalName, Namespace);
        }
    }
}
