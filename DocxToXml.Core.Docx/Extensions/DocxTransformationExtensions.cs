using DocxToXml.Core.Docx.Strategies.CommentsElementStrategies;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;
using DocxToXml.Core.Docx.Strategies.FootnotesElementStrategies;
using DocxToXml.Core.Docx.Strategies.StylesElementStrategies;

namespace DocxToXml.Core.Docx.Extensions
{
    /// <summary>
    /// Registers the default element strategies on a transformation.
    /// </summary>
    public static class DocxTransformationExtensions
    {
        /// <summary>
        /// Main document, footnotes and comments share one set of body strategies, so their
        /// paragraphs, runs, tables, images and links are handled alike. Each part then gets its
        /// own extra strategies.
        /// </summary>
        public static void AddStandardStrategies(this DocxTransformation docxTransformation)
        {
            // All names below except imagedata use the WordprocessingML main namespace. imagedata
            // uses the VML namespace.
            DocumentFragmentStrategy(docxTransformation, "http://schemas.openxmlformats.org/wordprocessingml/2006/main",
                "urn:schemas-microsoft-com:vml", WordprocessingMLParts.MainDocument);
            DocumentFragmentStrategy(docxTransformation, "http://schemas.openxmlformats.org/wordprocessingml/2006/main",
                "urn:schemas-microsoft-com:vml", WordprocessingMLParts.Footnotes);
            DocumentFragmentStrategy(docxTransformation, "http://schemas.openxmlformats.org/wordprocessingml/2006/main",
                "urn:schemas-microsoft-com:vml", WordprocessingMLParts.Comments);

            // endnoteReference and footnoteReference map to the same strategy type, but each
            // registration gets its own instance.
            docxTransformation
                .AddElementStrategy("endnoteReference", "http://schemas.openxmlformats.org/wordprocessingml/2006/main",
                    new Strategies.ElementStrategies.FootnoteReferenceElementStrategy(), WordprocessingMLParts.MainDocument)
                .AddElementStrategy("footnoteReference", "http://schemas.openxmlformats.org/wordprocessingml/2006/main",
                    new Strategies.ElementStrategies.FootnoteReferenceElementStrategy(), WordprocessingMLParts.MainDocument)
                .AddElementStrategy("commentRangeStart", "http://schemas.openxmlformats.org/wordprocessingml/2006/main",
                    new CommentRangeStartElementStrategy(), WordprocessingMLParts.MainDocument)
                .AddElementStrategy("commentRangeEnd", "http://schemas.openxmlformats.org/wordprocessingml/2006/main",
                    new CommentRangeEndElementStrategy(), WordprocessingMLParts.MainDocument)
                .AddElementStrategy("commentReference", "http://schemas.openxmlformats.org/wordprocessingml/2006/main",
                    new CommentReferenceElementStrategy(), WordprocessingMLParts.MainDocument);

            // Style-related elements are registered only for the style definitions part. rPr in
            // other parts gets no strategy from this method.
            docxTransformation
                .AddElementStrategy("style", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new StylesStyleElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("name", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new StylesNameElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("rPrDefault", "http://schemas.openxmlformats.org/wordprocessingml/2006/main",
                    new StylesRunPropertiesDefaultElementStrategy(), WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("rPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new StylesRunPropertiesElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("lang", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new StylesLanguageElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("noProof", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new StylesNoProofElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("basedOn", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new StylesBasedOnElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions);


            // Footnote bodies can hold their own reference elements, so the reference strategies
            // are registered for the footnotes part as well.
            docxTransformation
                .AddElementStrategy("footnote", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new FootnoteElementStrategy(), WordprocessingMLParts.Footnotes)
                .AddElementStrategy("footnoteRef", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new FootnoteReferenceMarkElementStrategy(), WordprocessingMLParts.Footnotes)
                .AddElementStrategy("footnoteReference", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new Strategies.ElementStrategies.FootnoteReferenceElementStrategy(), WordprocessingMLParts.Footnotes)
                .AddElementStrategy("endnoteReference", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new Strategies.ElementStrategies.FootnoteReferenceElementStrategy(), WordprocessingMLParts.Footnotes);

            // Only the comment element itself gets a comments-specific strategy. Its content uses
            // the shared body set.
            docxTransformation
                .AddElementStrategy("comment", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", new CommentElementStrategy(),
                    WordprocessingMLParts.Comments);
        }

        /// <summary>
        /// w is the element namespace for most names and v is the VML namespace, used only for
        /// imagedata. Every strategy is registered for the one given part.
        /// </summary>
        private static void DocumentFragmentStrategy(DocxTransformation docxTransformation,
            string w, string v, WordprocessingMLParts part)
        {
            docxTransformation
                .AddElementStrategy("r", w, new TextRunElementStrategy(), part)
                .AddElementStrategy("p", w, new ParagraphElementStrategy(), part)
                .AddElementStrategy("pStyle", w, new ParagraphStyleIdElementStrategy(),
                    part)
                .AddElementStrategy("rStyle", w, new RunStyleElementStrategy(), part)
                .AddElementStrategy("t", w, new TextElementStrategy(), part)
                .AddElementStrategy("noBreakHyphen", w,
                    new NoBreakHyphenElementStrategy(), part)
                .AddElementStrategy("tab", w, new TabCharElementStrategy(), part)
                .AddElementStrategy("tbl", w, new TableElementStrategy(), part)
                .AddElementStrategy("tr", w, new TableRowElementStrategy(), part)
                .AddElementStrategy("tc", w, new TableCellElementStrategy(), part)

                .AddElementStrategy("imagedata", v, new ImageElementStrategy(), part)
                .AddElementStrategy("drawing", w, new ImageElementStrategy(), part)
                .AddElementStrategy("pict", w, new ImageElementStrategy(), part)

                .AddElementStrategy("sym", w, new SymbolCharElementStrategy(), part)
                .AddElementStrategy("hyperlink", w, new HyperlinkElementStrategy(), part);
        }
    }
}
