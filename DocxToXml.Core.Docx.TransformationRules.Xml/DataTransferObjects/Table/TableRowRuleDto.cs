/*
 * Serializes the table row rule as prefix, localName, namespace and numberElements attributes,
 * built from ITableRowRule for writing and turned into a TableRowRule for reading.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Table
{
    public class TableRowRuleDto
    {
        [XmlAttribute("prefix")]
        public string Prefix { get; set; }

        [XmlAttribute("localName")]
        public string LocalName { get; set; }

        [XmlAttribute("namespace")]
        public string Namespace { get; set; }

        /// <summary>
        /// An absent attribute means false on load, since the property starts at its default and
        /// XmlSerializer only sets the attributes that are present.
        /// </summary>
        [XmlAttribute("numberElements")]
        public bool NumberElements { get; set; }

        public TableRowRuleDto()
        {

        }

        /// <summary>
        /// A null rule throws ArgumentNullException, which surfaces through TableRulesDto when a
        /// table rule set lacks its row rule.
        /// </summary>
        public TableRowRuleDto(ITableRowRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule));
            }

            Prefix = rule.Prefix;
            LocalName = rule.LocalName;
            Namespace = rule.Namespace;
            NumberElements = rule.NumberElements;
        }

        public ITableRowRule ToTableRowRule()
        {
            return new TableRowRule(Prefix, LocalName, Namespace, NumberElements);
        }
    }
}
