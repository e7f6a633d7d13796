/*
 * Builds the style list from an extracted styles part. Unlike the comments and footnotes readers,
 * it dispatches every node to the strategy the manager finds for the StyleDefinitions part, and
 * the strategies collect styles into a transformation state. A second pass links each style to the
 * style named by its BasedOnStyleId. It also fills in NoProof and Language inherited from that
 * base.
 */
using System.IO;
using System.Linq;
using System.Xml;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.Entities;
using DocxToXml.Core.Docx.Entities.Impl;
using DocxToXml.Core.Docx.Entities.NullObjects;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx.PartReaders
{
    internal sealed class StylesPartReader : IPartReader<IStyle>
    {
        public IStyle[] ReadPartStream(IDataUnit unit, IDocxTransformationSettings settings, INodeStrategyManager nodeStrategyManager)
        {
            var stream = unit.Data;
            // A zero-length stream returns an empty array before any state is created.
            if (stream.Length == 0)
            {
                return new IStyle[] { };
            }

            IDocxTransformationState state = new DocxTransformationState(unit.Id, settings.TransformationRules.RootRules);

            var xmlReaderSettings = CreateXmlReaderSettings();
            using (var writer = XmlWriter.Create(Stream.Null))   //We don't need XmlWriter in StylesPart
            using (var reader = XmlReader.Create(stream, xmlReaderSettings))
            {
                var nameTable = reader.NameTable;
                var read = reader.Read();
                while (read)
                {
                    state = nodeStrategyManager
                        .FindNodeStrategy(reader.LocalName, reader.NamespaceURI, nameTable, WordprocessingMLParts.StyleDefinitions)
                        .Process(reader, writer, settings, state, nodeStrategyManager);
                    // SkipRead marks a strategy that already advanced the reader. Clearing it
                    // without reading again keeps the next node from being skipped.
                    if (state.SkipRead)
                    {
                        state.SkipRead = false;
                    }
                    else
                    {
                        read = reader.Read();
                    }
                }
                // Leaves a NullStyle as current once the part is read, in place of the last style
                // the strategies worked on.
                state.CurrentStyle = new NullStyle();
            }

            //Enrich BasedOn style elements
            // StylesCopy gives a new array on every read, so it is taken once.
            var styles = state.StylesCopy;
            for (var i = 0; i < styles.Length; i++)
            {
                var style = styles[i];

                // Each style is copied and the slot in styles is replaced, so the enrichment
                // lands in the returned array.
                var st = new Entities.Impl.Style()
                {
                    Id = style.Id,
                    Name = style.Name,
                    UiName = style.UiName,
                    IsCustom = style.IsCustom,
                    IsDefault = style.IsDefault,
                    IsUsed = style.IsUsed,
                    Language = style.Language,
                    Type = style.Type,
                    BasedOnStyleId = style.BasedOnStyleId,
                    BasedOnStyle = style.BasedOnStyle,
                    NoProof = style.NoProof,
                    RunFormatting = style.RunFormatting
                };

                if (st.BasedOnStyleId != null)
                {
                    // styles is being replaced slot by slot. A base at a lower index is already
                    // its enriched copy, so its inherited values pass on, while a base at a higher
                    // index is seen as read. No match leaves BasedOnStyle null.
                    st.BasedOnStyle = styles.FirstOrDefault(f => f.Id == st.BasedOnStyleId);
                    // NoProof is only turned on from the base, and only when the style sets none
                    // itself; a style with NoProof false keeps false.
                    if (style.NoProof == null && st.BasedOnStyle?.NoProof == true)
                        st.NoProof = true;
                    // Example: style "B" with no Language, based on "A" with Language "cs", gets
                    // "cs". With no base found, it stays null.
                    if (st.Language == null)
                        st.Language = st.BasedOnStyle?.Language;
                }
                styles[i] = st;
                
            }

            return styles;
        }

        private XmlReaderSettings CreateXmlReaderSettings()
        {
            return new XmlReaderSettings
            {
                CloseInput = true,
                ConformanceLevel = ConformanceLevel.Document
            };
        }
    }
}
