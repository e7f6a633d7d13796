/*
 * Stores the table cell rule as XML attributes (prefix, localName, namespace, emptyCellText and
 * numberElements), converting from ITableCellRule when saving and to TableCellRule when loading.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Table
{
    public class TableCellRuleDto
    {
        [XmlAttribute("prefix")]
        public string Prefix { get; set; }

        [XmlAttribute("localName")]
        public string LocalName { get; set; }

        [XmlAttribute("namespace")]
        public string Namespace { get; set; }

        /// <summary>
        /// A plain string attribute: when it is absent on load the value is null, and a null value
        /// is left out when saving.
        /// </summary>
        [XmlAttribute("emptyCellText")]
        public string EmptyCellText { get; set; }

        /// <summary>
        /// XmlSerializer writes the bool as true or false, and an absent attribute reads as false.
        /// </summary>
        [XmlAttribute("numberElements")]
        public bool NumberElements { get; set; }

        public TableCellRuleDto()
        {

        }

        public TableCellRuleDto(ITableCellRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule));
            }

            Prefix = rule.Prefix;
            LocalName = rule.LocalName;
            Namespace = rule.Namespace;
            EmptyCellText = rule.EmptyCellText;
            NumberElements = rule.NumberElements;
        }

        public ITableCellRule ToTableCellRule()
        {
            return new TableCellRule(Prefix, LocalName, Namespace, EmptyCellText, NumberElements);
        }
    }
}
