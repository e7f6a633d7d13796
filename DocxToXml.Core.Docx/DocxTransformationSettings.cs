using System.Collections.Generic;
using System.Linq;
using System.Text;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Footnote;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Image;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Comment;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Footnote;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Image;
using DocxToXml.Core.Validations;

namespace DocxToXml.Core.Docx
{
    /// <summary>
    /// Contains parameters for the docx transformation.
    /// </summary>
    public sealed class DocxTransformationSettings : IDocxTransformationSettings, IValidatableObject
    {
        /// <summary>
        /// Constructor for convenient initialization.
        /// </summary>
        /// <param name="encoding">Chosen encoding as <see cref="Encoding"/> instance.</param>
        /// <param name="indent">Indicates whether to indent the elements.</param>
        /// <param name="indentCharacters">The character string to use when indenting. Value assigned to this property must be a valid XML white space.</param>
        /// <param name="preserveSpace">Gets or sets a value that indicates whether to set xml:space to preserve or not for the output.</param>
        /// <param name="skipFootnotesEndnotes">Determines, whether to skip presence of footnotes and endnotes in the text body.</param>
        /// <param name="skipComments">Determines, whether to skip presence of comments in the text body.</param>
        /// <param name="skipImages">Determines, whether to skip presence of images in the text body.</param>
        /// <param name="styleNamesAsAttributes">Determines, whether to decorate each paragraph and text runs with name and type of the applied style, as XML attribute.</param>
        /// <param name="transformationRules">A container with transformation justifications to apply during transformation.</param>
        public DocxTransformationSettings(Encoding encoding,
                                   bool indent,
                                   string indentCharacters,
                                   bool preserveSpace,
                                   bool skipFootnotesEndnotes,
                                   bool skipComments,
                                   bool skipImages,
                                   bool styleNamesAsAttributes,
                                   IDocxTransformationRules transformationRules)
        {
            Encoding = encoding;
            Indent = indent;
            IndentChars = indentCharacters;
            PreserveSpace = preserveSpace;
            SkipFootnotesEndnotes = skipFootnotesEndnotes;
            SkipComments = skipComments;
            SkipImages = skipImages;
            StyleNamesAsAttributes = styleNamesAsAttributes;
            TransformationRules = transformationRules;

            // This must run after every property is assigned, because it reads the skip flags and
            // TransformationRules. A null transformationRules is left for Validate to report.
            ApplySkipOptions();
        }

        private void ApplySkipOptions()
        {
            if (TransformationRules == null)
                return;

            bool modificationNeeded = false;

            ICommentRules comment = TransformationRules.CommentRules;
            IImageRules image = TransformationRules.ImageRules;
            IFootnoteRules footnote = TransformationRules.FootnoteRules;

            // A skip flag only replaces a rule set that is not already skipped, and a false flag
            // never un-skips rules that arrived already skipped. The effective skip state is
            // therefore the rule's Skip OR the flag.
            if (comment.Skip != SkipRule.Skipped && SkipComments)
            {
                modificationNeeded = true;
                comment = CommentRules.Skipping;
            }

            if (footnote.Skip != SkipRule.Skipped && SkipFootnotesEndnotes)
            {
                footnote = FootnoteRules.Skipping;
                modificationNeeded = true;
            }

            if (image.Skip != SkipRule.Skipped && SkipImages)
            {
                image = ImageRules.Skipping;
                modificationNeeded = true;
            }

            if (modificationNeeded)
            {
                // The rules are rebuilt only when at least one skip was applied, so in the
                // unchanged case the caller's instance is kept as it was. Every other rule group
                // is carried over unchanged.
                TransformationRules = new DocxTransformationRules(TransformationRules.LastUpdated,
                                                                  TransformationRules.RootRules,
                                                                  TransformationRules.ParagraphRules,
                                                                  TransformationRules.TextRunRules,
                                                                  TransformationRules.Replacements,
                                                                  TransformationRules.TableRules,
                                                                  footnoteRules: footnote,
                                                                  commentRules: comment,
                                                                  imageRules:image);
            }
        }

        /// <summary>
        /// Gets a default instance of the <see cref="DocxTransformationSettings" /> class.
        /// </summary>
        public static DocxTransformationSettings Default => new DocxTransformationSettings(Encoding.UTF8,
                                                                                           false,
                                                                                           " ",
                                                                                           false,
                                                                                           false,
                                                                                           false,
                                                                                           false,
                                                                                           false,
                                                                                           DocxTransformationRules.Defaults);
        /// <summary>
        /// Gets the encoding for the new output.
        /// </summary>
        /// <value>The encoding as instance of the <see cref="Encoding"/> class.</value>
        public Encoding Encoding { get; }

        /// <summary>
        /// Gets a value that determines whether to enable output indentation.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Indent { get; }

        /// <summary>
        /// Gets a character string to use when indenting. This property is used when <see cref="Indent"/> is set to <c>true</c>.
        /// Value set to this property must be a valid XML white space.
        /// </summary>
        /// <value>A character string as valid XML white space value.</value>
        public string IndentChars { get; }

        /// <summary>
        /// Gets or sets a value that indicates whether to set xml:space to preserve or not for the output.
        /// </summary>
        /// <value><c>true</c> if preserve space is enabled; otherwise, <c>false</c>.</value>
        public bool PreserveSpace { get; }

        /// <summary>
        /// Gets a value that determines, whether to skip presence of footnotes and endnotes in the text body.
        /// </summary>
        /// <value><c>true</c> to enable skips; otherwise, <c>false</c>.</value>
        public bool SkipFootnotesEndnotes { get; }

        /// <summary>
        /// Gets a value that determines, whether to skip presence of comments in the text body.
        /// </summary>
        /// <value><c>true</c> to enable skips; otherwise, <c>false</c>.</value>
        public bool SkipComments { get; }

        /// <summary>
        /// Gets a value that determines, whether to skip presence of images in the text body.
        /// </summary>
        /// <value><c>true</c> to enable skips; otherwise, <c>false</c>.</value>
        public bool SkipImages { get; }

        /// <summary>
        /// Gets a value that determines, whether to decorate each paragraph and text runs with name and type of the applied style, as XML attribute.
        /// </summary>
        /// <value><c>true</c> to enable this option; otherwise, <c>false</c>.</value>
        public bool StyleNamesAsAttributes { get; }
        
        /// <summary>
        /// Gets a container with transformation justifications to apply during transformation.
        /// </summary>
        /// <value>The transformation rules as <see cref="DocxTransformationRules"/>.</value>
        public IDocxTransformationRules TransformationRules { get; private set; }

        /// <summary>
        ///     Validates the current instance state against a set of constraints.
        /// </summary>
        /// <returns>
        ///     A non-null collection instance of <see cref="IValidationResult" /> containing the result of the validation. If
        ///     the resulting collection is empty, the validation succeded. If there are any validation results in the collection
        ///     instance, the validation failed.
        /// </returns>
        public IReadOnlyCollection<IValidationResult> Validate()
        {
            var results = new List<IValidationResult>();

            if (Encoding == null)
            {
                results.Add(ValidationResult.Factory.Create("Member Encoding is null reference.", new[] { nameof(Encoding) }));
            }

            if (IndentChars == null)
            {
                results.Add(ValidationResult.Factory.Create("Member IndentChars is null reference.", new[] { nameof(IndentChars) }));
            }
            else
            {
                foreach (char c in IndentChars)
                {
                    // Only space, tab, carriage return and line feed are allowed. One result is
                    // added per offending character, so "a-b" yields three results.
                    if ((c != ' ') && (c != '\t') && (c != '\r') && (c != '\n'))
                    {
                        results.Add(ValidationResult.Factory.Create(
                            $"Member IndentChars contains invalid XML indent characters.\n\t There should be only valid white space characters, such as space characters, tabs, carriage returns or line feeds.\n\tValue: \"{IndentChars}\".",
                            new[] { nameof(IndentChars) }));
                    }
                }
            }

            if (TransformationRules == null)
            {
                results.Add(ValidationResult.Factory.Create("Member TransformationRules is null reference.", new[] { nameof(TransformationRules) }));
            }

            // An empty list is never returned; success is reported as the shared
            // ValidationResult.Success value.
            return (!results.Any()) ? ValidationResult.Success : results;
        }
    }
}
