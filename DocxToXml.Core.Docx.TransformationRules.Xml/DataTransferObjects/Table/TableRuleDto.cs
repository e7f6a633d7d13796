/*
 * Mirrors the table-level rule as prefix, localName, namespace and numberElements attributes,
 * converting from ITableRule for saving and back to TableRule after loading.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Table
{
    public class TableRuleDto
    {
        [XmlAttribute("prefix")]
        public string Prefix { get; set; }

        [XmlAttribute("localName")]
        public string LocalName { get; set; }

        [XmlAttribute("namespace")]
        public string Namespace { get; set; }

        [XmlAttribute("numberElements")]
        public bool NumberElements { get; set; }

        public TableRuleDto()
        {

        }

        /// <summary>
        /// Throws ArgumentNullException for a null rule; null strings are copied and then left out
        /// of the written XML.
        /// </summary>
        public TableRuleDto(ITableRule rule)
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

        public ITableRule ToTableRule()
        {
            // Missing attributes reach TableRule as null strings, and as false for NumberElements.
            return new TableRule(Prefix, LocalName, Namespace, NumberElements);
        }
    }
}
