/*
 * Turns an extracted footnotes part into footnote entities. An XmlReader walks every node and
 * hands each node whose local name is "footnote", start or end tag, to the strategy the manager
 * finds for the Footnotes part. The strategies record footnotes into a state built from the unit
 * Id and the root rules, and the result is the state's FootnotesCopy. The XmlWriter writes to a
 * local MemoryStream that is not returned.
 */
using System.IO;
using System.Xml;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.Entities;

namespace DocxToXml.Core.Docx.PartReaders
{
    internal sealed class FootnotesPartReader : IPartReader<IFootnote>
    {
        public IFootnote[] ReadPartStream(IDataUnit unit, IDocxTransformationSettings settings, INodeStrategyManager nodeStrategyManager)
        {
            var footnotesStream = unit.Data;
            if (footnotesStream.Length == 0)
            {
                // A zero-length stream gives an empty Footnote[], returned as IFootnote[] through
                // array covariance.
                return new Footnote[] { };
            }

            IDocxTransformationState state = new DocxTransformationState(unit.Id, settings.TransformationRules.RootRules);

            var xmlReaderSettings = CreateXmlReaderSettings();
            var writerSettings = CreateWriterSettings(settings);
            var ms = new MemoryStream();
            using (var reader = XmlReader.Create(footnotesStream, xmlReaderSettings))
            using (var writer = XmlWriter.Create(ms, writerSettings))
            {
                var nameTable = reader.NameTable;
                var read = reader.Read();
                while (read)
                {
                    if (reader.LocalName == "footnote")
                    {
                        state = nodeStrategyManager
                            .FindNodeStrategy(reader.LocalName, reader.NamespaceURI, nameTable, WordprocessingMLParts.Footnotes)
                            .Process(reader, writer, settings, state, nodeStrategyManager);

                        // When a strategy has already advanced the reader, it sets SkipRead. The
                        // flag is cleared, and the loop works on the current node instead of
                        // reading past it.
                        if (state.SkipRead)
                        {
                            state.SkipRead = false;
                        }
                        else
                        {
                            read = reader.Read();
                        }
                    }
                    else
                    {
                        read = reader.Read();
                    }
                }
            }

            return state.FootnotesCopy;
        }

        private static XmlReaderSettings CreateXmlReaderSettings()
        {
            return new XmlReaderSettings
            {
                CloseInput = true,
                ConformanceLevel = ConformanceLevel.Document
            };
        }

        private XmlWriterSettings CreateWriterSettings(IDocxTransformationSettings settings)
        {
            return new XmlWriterSettings
            {
                Encoding = settings.Encoding,
                Indent = settings.Indent,
                IndentChars = settings.IndentChars
            };
        }
    }
}
