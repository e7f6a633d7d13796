using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Xml;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.Entities;
using DocxToXml.Core.Docx.Entities.NullObjects;
using DocxToXml.Core.Docx.PartExtractors;
using DocxToXml.Core.Docx.PartReaders;
using DocxToXml.Core.Docx.RelationshipReaders;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.NullObjects;
using Serilog;

namespace DocxToXml.Core.Docx
{
    /// <summary>
    /// A Docx transformation class.
    /// Introduction to the ECMA-376 WordprocessingML format and wordStandardLibrary page at: http://www.officeopenxml.com/anatomyofOOXML-Wordprocessing.php.
    /// </summary>
    public class DocxTransformation : TransformationBase
    {
        /// <summary>
        /// Keys are fixed in the constructor: MainDocument and StyleDefinitions always, plus
        /// Comments, Footnotes and Endnotes with either a real or a null extractor. Every Read*
        /// method below indexes packageParts by these keys, so removing one makes that lookup
        /// throw.
        /// </summary>
        private readonly IDictionary<WordprocessingMLParts, IPackagePartExtractor> _packagePartExtractors;

        private readonly IDocxTransformationSettings _settings;

        /// <summary>
        /// Strategies are registered per local name, namespace and document part. This one manager
        /// is handed to every part reader and to each element strategy during processing.
        /// </summary>
        private readonly INodeStrategyManager _nodeStrategyManager = new NodeStrategyManager();

        private readonly IRelationsReader<HyperlinkRelationship> _hyperlinksRelReader = new HyperlinkRelationshipReader();
        private readonly IRelationsReader<ImageRelationship> _imagesRelReader = new ImageRelationshipReader();

        /// <summary>
        /// Constructor for docx transformation. Docx transformations need <see cref="DocxTransformationSettings"/>.
        /// </summary>
        /// <param name="settings">A justification options as <see cref="DocxTransformationSettings"/>.</param>
        /// <exception cref="ArgumentNullException">Argument settings is null reference.</exception>
        public DocxTransformation(IDocxTransformationSettings settings)
        {
            // The null check has to come before Validate and InitPackagePartExtractors, because
            // both read members of settings.
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));

            Validate(settings);

            // Extractor selection depends on the skip rules as they are at construction time. Skip
            // settings applied to the rules later are not picked up by this instance.
            _packagePartExtractors = InitPackagePartExtractors(settings);
        }

        /// <summary>
        /// Gets all direct types of the <see cref="IPackagePart" /> within the <see cref="Package" />, which are supported by the transformation.
        /// Supported are only the following types of <see cref="IPackagePart" /> within the <see cref="Package" />:
        /// </summary>
        /// <value>The supported package parts.</value>
        /// <remarks>
        /// Remember; docx file is a ZIP archive that consists of an encoded XML file,
        /// that has internal structure defined by WordprocessingML. 
        /// WordprocessingML is XML Schema, that bears definition and structure of a word document.
        /// Some elements can internally contain other XML documents encoded in base64 format. 
        /// This can occur with embedded media and Microsoft own charts and graphs.
        /// </remarks>
        public IEnumerable<WordprocessingMLParts> SupportedPackageParts => new ReadOnlyCollection<WordprocessingMLParts>(_packagePartExtractors.Keys.ToList());

        /// <summary>
        ///     Adds the element strategy for the docx transformation. In most cases, extension of the docx transformation can be
        ///     done by this method.
        ///     This method adds element strategy that is capable of transforming an element with given local name and namespace.
        /// </summary>
        /// <param name="localName">The local name of the element as string.</param>
        /// <param name="namespaceUri">The namespace uri as string.</param>
        /// <param name="strategy">The strategy as <see cref="IElementStrategy" /> to process given element.</param>
        /// <param name="documentPart">The document part as <see cref="WordprocessingMLParts"/> where the strategy applies.</param>
        /// <returns>Reference to self after operation.</returns>
        /// <exception cref="ArgumentNullException">
        ///     Argument namespaceUri is null or empty. -or- Argument strategy is null
        ///     reference.
        /// </exception>
        /// <exception cref="System.Xml.XmlException">Argument localName is not a valid XML element name.</exception>
        /// <exception cref="NotSupportedException">Document part is not supported by this method.</exception>
        public DocxTransformation AddElementStrategy(string localName, string namespaceUri, IElementStrategy strategy, WordprocessingMLParts documentPart)
        {
            XmlConvert.VerifyName(localName);

            if (string.IsNullOrEmpty(namespaceUri))
            {
                throw new ArgumentNullException(nameof(namespaceUri));
            }

            if (strategy == null)
            {
                throw new ArgumentNullException(nameof(strategy));
            }

            // Only parts that have an extractor can be targeted. In practice every enum value the
            // constructor registers is accepted, even when that part is skipped through a null
            // extractor.
            if (!SupportedPackageParts.Contains(documentPart))
            {
                throw new NotSupportedException($"The {documentPart} is not supported. Supported {nameof(WordprocessingMLParts)} are: {string.Join(", ", SupportedPackageParts)}");
            }

            // How a second strategy for the same name, namespace and part is treated is decided by
            // the manager, not here.
            _nodeStrategyManager.AddNodeStrategy(localName, namespaceUri, documentPart, strategy);

            return this;
        }

        /// <summary>
        ///     Removes the element strategy from the docx transformation.
        ///     This method can be used to remove an element strategy from given document part, that is capable
        ///     of transforming an element with given local name and namespace.
        /// </summary>
        /// <param name="localName">The local name of the element as string.</param>
        /// <param name="namespaceUri">The namespace uri as string.</param>
        /// <param name="documentPart">The document part as <see cref="WordprocessingMLParts"/> the element strategy applies to.</param>
        /// <returns>Reference to self after operation.</returns>
        /// <exception cref="ArgumentNullException">Argument namespaceUri is null or empty.</exception>
        /// <exception cref="System.Xml.XmlException">Argument localName is not a valid XML element name.</exception>
        /// <exception cref="NotSupportedException">Document part is not supported by this method.</exception>
        public DocxTransformation RemoveElementStrategy(string localName, string namespaceUri, WordprocessingMLParts documentPart = WordprocessingMLParts.MainDocument)
        {
            XmlConvert.VerifyName(localName);

            if (string.IsNullOrEmpty(namespaceUri))
            {
                throw new ArgumentNullException(nameof(namespaceUri));
            }

            // The part is checked after the name and namespace, so an invalid name raises
            // XmlException even when the part is also unsupported.
            if (SupportedPackageParts.Contains(documentPart))
            {
                _nodeStrategyManager.RemoveNodeStrategy(localName, namespaceUri, documentPart);
            }
            else
            {
                throw new NotSupportedException($"The {documentPart} is not supported. Supported {nameof(WordprocessingMLParts)} are: {string.Join(", ", SupportedPackageParts)}");
            }

            return this;
        }

        /// <summary>
        /// Transforms an <see cref="IDataUnit"/> implementations to other <see cref="IDataUnit"/> implementations by certain justifications
        /// defined by an <see cref="ITransformationSettings"/> implementation.
        /// </summary>
        /// <param name="unit"><see cref="IDataUnit"/> to transform.</param>
        /// <returns>New <see cref="IDataUnit"/> transformed based on the implementation.</returns>
        /// <exception cref="ArgumentNullException">Argument unit is null reference.</exception>
        /// <exception cref="NotSupportedException">Storage container is not supported by the transformation.</exception>
        /// <exception cref="Exception">Exception occured during transformation.</exception>
        public override ITransformationResult Transform(IDataUnit unit)
        {
            // This is assigned only in the finally block, so the result carries the measured
            // duration even when the transformation fails.
            TimeSpan time = default(TimeSpan);

            if (unit == null)
            {
                throw new ArgumentNullException(nameof(unit));
            }

            // Nice piece of eye candy...  
            Log.ForContext<DocxTransformation>().Debug("// --------------------------------------------------------------------------------------------------------------------");
            Log.ForContext<DocxTransformation>().Debug("Beginning transformation of the {0}", unit.Id);
            Log.ForContext<DocxTransformation>().Debug("// --------------------------------------------------------------------------------------------------------------------");

            // The timer starts before unit validation. A unit that fails validation throws out of
            // this method instead of producing a failed result, and Stop is never reached for it.
            Start();

            Validate(unit);

            IDataUnit transformedUnit = new NullDataUnit();
            string errorMessage = string.Empty;
            bool isTransformationSuccessful = false;

            try
            {
                // The relationships part is extracted outside the per-part loop because it is read
                // only for hyperlink and image targets.
                IDataUnit relsPart = new RelationsPartExtractor().Extract(unit);

                IDictionary<WordprocessingMLParts, IDataUnit> packageParts = new Dictionary<WordprocessingMLParts, IDataUnit>();

                foreach (WordprocessingMLParts partType in _packagePartExtractors.Keys)
                {
                    // Extraction order follows dictionary enumeration. Every registered part gets
                    // an entry, including skipped ones whose null extractor supplies the unit.
                    packageParts.Add(partType, _packagePartExtractors[partType].Extract(unit));
                }

                // Styles are read first because the state below derives both default styles from
                // them.
                IDictionary<string, IStyle> styles = ReadStyles(packageParts, _settings);
                IDictionary<string, IFootnote> footnotes = ReadFootnotes(packageParts, _settings);
                IDictionary<string, IEndnote> endnotes = ReadEndnotes(packageParts, _settings);
                IDictionary<string, IComment> comments = ReadComments(packageParts, _settings);

                IList<HyperlinkRelationship> hyperlinkRelationships = _hyperlinksRelReader.Read(relsPart);
                IList<ImageRelationship> imageRelationships = _imagesRelReader.Read(relsPart);

                // The main part's Id names the state and is later reused as the output unit's Id.
                IDocxTransformationState state = new DocxTransformationState(packageParts[WordprocessingMLParts.MainDocument].Id, _settings.TransformationRules.RootRules)
                {
                    Styles = styles,
                    DefaultCharacterStyle = styles.Where(s => s.Value.IsDefault && s.Value.Type == StyleType.Character).DefaultIfEmpty(styles.FirstOrDefault()).First().Value ?? new NullStyle(),
                    DefaultParagraphStyle = styles.Where(s => s.Value.IsDefault && s.Value.Type == StyleType.Paragraph).DefaultIfEmpty(styles.FirstOrDefault()).First().Value ?? new NullStyle(),
                    HyperlinkRelationships = hyperlinkRelationships,
                    ImageRelationships = imageRelationships,
                    Footnotes = footnotes,
                    Endnotes = endnotes,
                    Comments = comments,
                };

                // Only the main document is walked here. Notes and comments reach the output
                // through the state's lookups.
                transformedUnit = TransformDocument(packageParts[WordprocessingMLParts.MainDocument], _settings, state);

                isTransformationSuccessful = true;
            }
            catch (System.Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                time = Stop();
            }

            return new TransformationResult(transformedUnit, time, isTransformationSuccessful, errorMessage);
        }

        private static XmlReaderSettings CreateXmlReaderSettings() => new XmlReaderSettings()
        {
            CloseInput = true,
            ConformanceLevel = ConformanceLevel.Document,
        };

        private static XmlWriterSettings CreateWriterSettings(IDocxTransformationSettings docxTransformationSettings) => new XmlWriterSettings()
        {
            Encoding = docxTransformationSettings.Encoding,
            Indent = docxTransformationSettings.Indent,
            IndentChars = docxTransformationSettings.IndentChars
        };

        /// <summary>
        /// The returned MemoryStream is left open and positioned at its end, so a consumer must
        /// rewind it before reading.
        /// </summary>
        private IDataUnit TransformDocument(IDataUnit unit, IDocxTransformationSettings settings, IDocxTransformationState state)
        {
            Stream document = unit.Data;

            XmlWriterSettings writerSettings = CreateWriterSettings(settings);
            XmlReaderSettings readerSettings = CreateXmlReaderSettings();

            MemoryStream newDocument = new MemoryStream();

            XmlWriter writer = null;

            using (XmlReader reader = XmlReader.Create(document, readerSettings))
            {
                try
                {
                    writer = XmlWriter.Create(newDocument, writerSettings);
                    XmlNameTable nameTable = reader.NameTable;

                    // Passing true writes standalone="yes" in the XML declaration.
                    writer.WriteStartDocument(true);

                    bool run = reader.Read();

                    // Each strategy returns the state to carry forward. A strategy that has
                    // already advanced the reader itself sets SkipRead so the next node is not
                    // skipped by an extra Read.
                    while (run)
                    {
                        state = _nodeStrategyManager.FindNodeStrategy(reader.LocalName, reader.NamespaceURI, nameTable, WordprocessingMLParts.MainDocument).Process(reader, writer, settings, state, _nodeStrategyManager);

                        if (state.SkipRead)
                        {
                            // SkipRead is reset right away so that a single strategy's request
                            // affects only one loop step.
                            state.SkipRead = false;
                        }
                        else
                        {
                            run = reader.Read();
                        }
                    }

                    // The whole output tree is built in memory during the read loop and written
                    // only after the input has been fully consumed.
                    state.RootElement.PreWrite(settings, false);
                    state.RootElement.Write(ref writer);
                    state.RootElement.PostWrite();
                }
                finally
                {
                    // Disposing the writer flushes its buffered output into newDocument, which
                    // must happen before the stream is returned.
                    writer?.Dispose();
                }
            }

            return new DataUnit(unit.Id, newDocument);
        }

        private IDictionary<string, IEndnote> ReadEndnotes(IDictionary<WordprocessingMLParts, IDataUnit> packageParts, IDocxTransformationSettings settings)
        {
            WordprocessingMLParts part = WordprocessingMLParts.Endnotes;
            // The null reader is the fallback when the part is unsupported. Because the
            // constructor always registers Endnotes, the supported branch is taken in every case.
            IPartReader<IEndnote> partReader = new NullPartReader<IEndnote>();

            if (SupportedPackageParts.Contains(part))
            {
                partReader = new EndnotesPartReader();
            }

            // ToDictionary throws on a duplicate Id, which makes the whole transformation fail.
            // The same holds for comments, styles and footnotes.
            return partReader.ReadPartStream(packageParts[part], settings, _nodeStrategyManager).ToDictionary(k => k.Id);
        }

        private IDictionary<string, IComment> ReadComments(IDictionary<WordprocessingMLParts, IDataUnit> packageParts, IDocxTransformationSettings settings)
        {
            WordprocessingMLParts part = WordprocessingMLParts.Comments;
            IPartReader<IComment> partReader = new NullPartReader<IComment>();

            if (SupportedPackageParts.Contains(part))
            {
                partReader = new CommentsPartReader();
            }

            return partReader.ReadPartStream(packageParts[part], settings, _nodeStrategyManager).ToDictionary(k => k.Id);
        }

        private IDictionary<string, IStyle> ReadStyles(IDictionary<WordprocessingMLParts, IDataUnit> packageParts, IDocxTransformationSettings settings)
        {
            WordprocessingMLParts part = WordprocessingMLParts.StyleDefinitions;
            IPartReader<IStyle> partReader = new NullPartReader<IStyle>();

            if (SupportedPackageParts.Contains(part))
            {
                partReader = new StylesPartReader();
            }

            return partReader.ReadPartStream(packageParts[part], settings, _nodeStrategyManager).ToDictionary(k => k.Id);
        }

        private IDictionary<string, IFootnote> ReadFootnotes(IDictionary<WordprocessingMLParts, IDataUnit> packageParts, IDocxTransformationSettings settings)
        {
            WordprocessingMLParts part = WordprocessingMLParts.Footnotes;
            IPartReader<IFootnote> partReader = new NullPartReader<IFootnote>();

            if (SupportedPackageParts.Contains(part))
            {
                partReader = new FootnotesPartReader();
            }

            return partReader.ReadPartStream(packageParts[part], settings, _nodeStrategyManager).ToDictionary(k => k.Id);
        }

        private IDictionary<WordprocessingMLParts, IPackagePartExtractor> InitPackagePartExtractors(IDocxTransformationSettings settings)
        {
            IDictionary<WordprocessingMLParts, IPackagePartExtractor> packagePartExtractors = new Dictionary<WordprocessingMLParts, IPackagePartExtractor>()
            {
                { WordprocessingMLParts.MainDocument, new DocumentPartExtractor() },
                { WordprocessingMLParts.StyleDefinitions, new StylesPartExtractor() }
            };

            // When comments are skipped, a null extractor still registers the part, so
            // packageParts[Comments] exists and ReadComments gets a unit either way.
            if (settings.TransformationRules.CommentRules.Skip != SkipRule.Skipped)
            {
                packagePartExtractors.Add(WordprocessingMLParts.Comments, new CommentsPartExtractor());
            }
            else
            {
                packagePartExtractors.Add(WordprocessingMLParts.Comments, new NullPartExtractor());
            }

            // Footnotes and endnotes share a single skip rule, so the two are always extracted or
            // skipped together.
            if (settings.TransformationRules.FootnoteRules.Skip != SkipRule.Skipped)
            {
                packagePartExtractors.Add(WordprocessingMLParts.Footnotes, new FootnotesPartExtractor());
                packagePartExtractors.Add(WordprocessingMLParts.Endnotes, new EndnotesPartExtractor());
            }
            else
            {
                packagePartExtractors.Add(WordprocessingMLParts.Footnotes, new NullPartExtractor());
                packagePartExtractors.Add(WordprocessingMLParts.Endnotes, new NullPartExtractor());
            }

            return packagePartExtractors;
        }
    }
}
