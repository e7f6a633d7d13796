/*
 * Opens a table element on each w:tbl start tag unless table rules say Skip, numbering it from the
 * table counter when the rule asks. Each new table resets the row and cell counters, so rows and
 * cells are numbered from the reset value. The end tag closes the element.
 */
using System.Xml;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    internal sealed class TableElementStrategy : ElementStrategyBase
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
                    return ProcessElementNode(reader, settings.TransformationRules.TableRules, state);
                case XmlNodeType.EndElement:
                    return ProcessEndElementNode(settings.TransformationRules.TableRules, state);
                default:
                    return state;
            }
        }

        private IDocxTransformationState ProcessElementNode(
            XmlReader reader,
            ITableRules tableRules,
            IDocxTransformationState state)
        {
            if (tableRules.Skip == SkipRule.Skip)
            {
                // Skip moves the reader past the whole table, end tag included, so none of its
                // rows or cells reach their strategies. SkipRead stops the caller from reading
                // again and losing the node that follows.
                reader.Skip();

                state.SkipRead = true;

                return state;
            }

            var tableElement = new TableElement(tableRules.TableRule);

            if (tableRules.TableRule.NumberElements)
            {
                tableElement.AddAttribute("n", state.TableCounter.ToString());
            }

            // The counters are reset before the table is opened so its first row and cell start
            // fresh; n above already used the table counter's pre-increment value.
            state.ResetTableRowCounter();
            state.ResetTableCellCounter();
            state.IncrementTableCounter();

            state.OpenElement(tableElement);

            if (reader.IsEmptyElement)
            {
                this.ProcessEndElementNode(tableRules, state);
            }

            return state;
        }

        private IDocxTransformationState ProcessEndElementNode(ITableRules tableRules, IDocxTransformationState state)
        {
            // Under Skip no table element was opened, so closing here would close whatever element
            // encloses the table.
            if (tableRules.Skip == SkipRule.Skip)
            {
                return state;
            }

            state.CloseElement();

            return state;
        }
    }
}
