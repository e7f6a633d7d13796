/*
 * Groups the rules for a table, its rows and its cells with a SkipRule. Each null rule argument
 * falls back to its own default, while the skip value is stored as given. Validate concatenates
 * the three inner rules' results, and Defaults gives a preset group that is not skipped and whose
 * Validate returns success without asking the inner rules.
 */
using System.Collections.Generic;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation {
    /// <summary>
    ///     Implementation of table transformation rules.
    /// </summary>
    public class TableRules : ITableRules {
        /// <summary>
        /// Skip is the first parameter here, unlike the other rule groups, and it is the only
        /// argument with no fallback.
        /// </summary>
        public TableRules(SkipRule skip, ITableRule tableRule, ITableRowRule tableRowRule, ITableCellRule tableCellRule) {
            Skip = skip;
            TableRule = tableRule ?? Defaults.TableRule;
            TableRowRule = tableRowRule ?? Defaults.TableRowRule;
            TableCellRule = tableCellRule ?? Defaults.TableCellRule;
        }

        /// <summary>
        ///     Gets default implementation.
        /// </summary>
        public static ITableRules Defaults => new DefaultTableRules();

        public ITableRule TableRule { get; }
        public ITableRowRule TableRowRule { get; }
        public ITableCellRule TableCellRule { get; }
        public SkipRule Skip { get; }

        /// <summary>
        /// Results are concatenated in table, row, cell order, so an empty list means all three
        /// rules passed.
        /// </summary>
        public IReadOnlyCollection<IValidationResult> Validate() {
            var validationResults = new List<IValidationResult>();

            validationResults.AddRange(TableRule.Validate());
            validationResults.AddRange(TableRowRule.Validate());
            validationResults.AddRange(TableCellRule.Validate());

            return validationResults;
        }

        /// <summary>
        /// The only preset in this class; skipping tables takes the constructor with a Skipped
        /// value.
        /// </summary>
        private class DefaultTableRules : ITableRules {
            public ITableRule TableRule => RulesImplementation.TableRule.Defaults;
            public ITableRowRule TableRowRule => RulesImplementation.TableRowRule.Defaults;
            public ITableCellRule TableCellRule => RulesImplementation.TableCellRule.Defaults;
            public SkipRule Skip => SkipRule.NotSkipped;
            public IReadOnlyCollection<IValidationResult> Validate() => Validations.ValidationResult.Success;
        }
    }
}
