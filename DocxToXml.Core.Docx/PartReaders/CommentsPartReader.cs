/*
 * Turns an extracted comments part into comment entities. An XmlReader walks every node, and nodes
 * with local name "comment", start and end tags alike, go to the strategy the manager finds for
 * the Comments part. The strategies record comments into a state built from the unit Id and the
 * root rules. The XmlWriter targets a local MemoryStream that is not returned; the result is the
 * state's CommentsCopy.
 */
using System.IO;
using System.Xml;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.Entities;

namespace DocxToXml.Core.Docx.PartReaders
{
    internal sealed class CommentsPartReader : IPartReader<IComment>
    {
        /// <inheritdoc />
        public IComment[] ReadPartStream(IDataUnit unit, IDocxTransformationSettings settings,
            INodeStrategyManager nodeStrategyManager)
        {
            var commentsStream = unit.Data;
            // A zero-length stream, such as the Stream.Null an extractor returns for a missing
            // part, gives an empty array without parsing.
            if (commentsStream.Length == 0)
            {
                return new IComment[0];
            }

            IDocxTransformationState state =
                new DocxTransformationState(unit.Id, settings.TransformationRules.RootRules);

            var xmlReaderSettings = CreateXmlReaderSettings();
            var writerSettings = CreateWriterSettings(settings);
            var ms = new MemoryStream();

            using (var reader = XmlReader.Create(commentsStream, xmlReaderSettings))
            using (var writer = XmlWriter.Create(ms, writerSettings))
            {
                var nameTable = reader.NameTable;
                var read = reader.Read();
                while (read)
                {
                    // Only the local name is compared, so a "comment" element in any namespace is
                    // dispatched.
                    if (reader.LocalName == "comment")
                    {
                        state = nodeStrategyManager
                            .FindNodeStrategy(reader.LocalName, reader.NamespaceURI, nameTable, WordprocessingMLParts.Comments)
                            .Process(reader, writer, settings, state, nodeStrategyManager);
                        // SkipRead means the strategy already moved the reader, for example past a
                        // whole comment with ReadInnerXml. Reading again would skip the node after
                        // it, which may be the next comment.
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

            return state.CommentsCopy;
        }

        private XmlReaderSettings CreateXmlReaderSettings()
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
