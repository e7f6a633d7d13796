/*
 * Opens a table cell element on each w:tc start tag, optionally numbered from the state's cell
 * counter. The cell is closed at the end tag, and a cell still empty at that point first receives
 * the rule's EmptyCellText. The row strategy resets the cell counter, so numbering restarts in
 * each row.
 */
using System.Xml;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    internal sealed class TableCellElementStrategy : ElementStrategyBase
    {
        public override IDocxTransformationState Process(
            XmlReader reader,
            XmlWriter writer,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    return ProcessElementNode(
                        reader,
                        settings.TransformationRules.TableRules.TableCellRule,
                        state);
                case XmlNodeType.EndElement:
                    return ProcessEndElementNode(
                        settings.TransformationRules.TableRules.TableCellRule,
                        state,
                        settings.PreserveSpace);
                default:
                    return state;
            }
        }

        private static IDocxTransformationState ProcessElementNode(
            XmlReader reader,
            ITableCellRule rule,
            IDocxTransformationState state)
        {
            var element = new TableCellElement(rule);

            // n is the counter's value before the increment; the first cell after a row's reset
            // gets the reset value and each later cell one more.
            if (rule.NumberElements)
            {
                element.AddAttribute("n", state.TableCellCounter.ToString());
            }

            state.IncrementTableCellCounter();

            state.OpenElement(element);

            // A self-closing <w:tc/> yields no end tag, so it is closed here; this path does not
            // add the EmptyCellText child.
            if (reader.IsEmptyElement)
            {
                state.CloseElement();
            }

            return state;
        }

        private static IDocxTransformationState ProcessEndElementNode(
            ITableCellRule rule,
            IDocxTransformationState state,
            bool preserveSpace)
        {
            var cellElement = state.CurrentElement.NearestAncestorIncludingSelf<TableCellElement>();

            // Empty is checked on the enclosing cell, so the placeholder is added only when
            // nothing was written into it.
            if (cellElement.Empty)
            {
                cellElement.AddChildElement(new TextElement(rule.EmptyCellText, preserveSpace));
            }

            state.CloseElement();

            return state;
        }
    }
}
