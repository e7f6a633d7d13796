/*
 * Collects the table, row and cell rule DTOs under the tables element together with a skip
 * attribute, converting the group to and from ITableRules.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Table
{
    public class TableRulesDto
    {
        [XmlElement(ElementName = "table")]
        public TableRuleDto TableRule { get; set; }

        [XmlElement(ElementName = "tableRow")]
        public TableRowRuleDto TableRowRule { get; set; }

        [XmlElement(ElementName = "tableCell")]
        public TableCellRuleDto TableCellRule { get; set; }

        [XmlAttribute(AttributeName = "skip")]
        public SkipRule Skip { get; set; }

        public TableRulesDto()
        {

        }

        /// <summary>
        /// All three sub-rules must be present, because each DTO constructor throws
        /// ArgumentNullException on null; Skip is set first, but none of these assignments depends
        /// on another.
        /// </summary>
        public TableRulesDto(ITableRules rules)
        {
            if (rules == null)
            {
                throw new ArgumentNullException(nameof(rules));
            }

            Skip = rules.Skip;
            TableRule = new TableRuleDto(rules.TableRule);
            TableRowRule = new TableRowRuleDto(rules.TableRowRule);
            TableCellRule = new TableCellRuleDto(rules.TableCellRule);
        }

        public ITableRules ToTableRules()
        {
            // TableRules takes Skip first, unlike the comment, footnote and image groups where it
            // comes last; a missing table, tableRow or tableCell element passes null.
            return new TableRules(Skip, TableRule?.ToTableRule(), TableRowRule?.ToTableRowRule(),
                TableCellRule?.ToTableCellRule());
        }
    }
}
