/*
 * Opens a table row element on each w:tr start tag and closes it on the end tag or at once when
 * the tag is self-closing. The row may be numbered from the row counter, which the table strategy
 * resets for each table.
 */
using System.Xml;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    internal sealed class TableRowElementStrategy : ElementStrategyBase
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
                        settings.TransformationRules.TableRules.TableRowRule,
                        state);
                case XmlNodeType.EndElement:
                    return ProcessEndElementNode(state);
                default:
                    return state;
            }
        }

        private IDocxTransformationState ProcessElementNode(
            XmlReader reader,
            ITableRowRule tableRowRule,
            IDocxTransformationState state)
        {
            var rowElement = new TableRowElement(tableRowRule);

            if (tableRowRule.NumberElements)
            {
                rowElement.AddAttribute("n", state.TableRowCounter.ToString());
            }

            // Resetting the cell counter at every row start makes cell numbers count within the
            // row; the row's n is the row counter's pre-increment value.
            state.ResetTableCellCounter();
            state.IncrementTableRowCounter();

            state.OpenElement(rowElement);

            // A self-closing <w:tr/> has no end tag to come, so it is closed immediately.
            if (reader.IsEmptyElement)
            {
                ProcessEndElementNode(state);
            }

            return state;
        }

        private IDocxTransformationState ProcessEndElementNode(IDocxTransformationState state)
        {
            state.CloseElement();

            return state;
        }
    }
}
