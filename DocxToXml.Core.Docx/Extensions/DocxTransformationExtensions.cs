/*
 * Registers the standard element strategies on a DocxTransformation, each keyed by an element's
 * local name, its namespace and the package part it applies to. A shared set for paragraphs, runs,
 * text, tables, images, symbols and hyperlinks goes to the main document, footnotes and comments
 * parts. Each part then gets its own extras: note references and comment ranges for the main
 * document, style elements for the style definitions, note elements for footnotes and the comment
 * element for comments. Each registration gets a new strategy instance, and AddElementStrategy
 * returns the transformation so calls can be chained.
 */
using DocxToXml.Core.Docx.Strategies.CommentsElementStrategies;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;
using DocxToXml.Core.Docx.Strategies.FootnotesElementStrategies;
using DocxToXml.Core.Docx.Strategies.StylesElementStrategies;

namespace DocxToXml.Core.Docx.Extensions
{
    public static class DocxTransformationExtensions
    {
        public static void AddStandardStrategies(this DocxTransformation docxTransformation)
        {
            // The shared fragment set is registered once per text-bearing part, so the same
            // element names are handled in the body, in footnotes and in comments.
            DocumentFragmentStrategy(docxTransformation, OoxmlNamespaces.W,
                OoxmlNamespaces.V, WordprocessingMLParts.MainDocument);
            DocumentFragmentStrategy(docxTransformation, OoxmlNamespaces.W,
                OoxmlNamespaces.V, WordprocessingMLParts.Footnotes);
            DocumentFragmentStrategy(docxTransformation, OoxmlNamespaces.W,
                OoxmlNamespaces.V, WordprocessingMLParts.Comments);

            // Endnote and footnote references share one strategy type, each registration with its
            // own instance; among the parts set up here, only the main document handles comment
            // range markers and comment references.
            docxTransformation
                .AddElementStrategy("endnoteReference", OoxmlNamespaces.W,
                    new FootnoteReferenceElementStrategy(), WordprocessingMLParts.MainDocument)
                .AddElementStrategy("footnoteReference", OoxmlNamespaces.W,
                    new FootnoteReferenceElementStrategy(), WordprocessingMLParts.MainDocument)
                .AddElementStrategy("commentRangeStart", OoxmlNamespaces.W,
                    new CommentRangeStartElementStrategy(), WordprocessingMLParts.MainDocument)
                .AddElementStrategy("commentRangeEnd", OoxmlNamespaces.W,
                    new CommentRangeEndElementStrategy(), WordprocessingMLParts.MainDocument)
                .AddElementStrategy("commentReference", OoxmlNamespaces.W,
                    new CommentReferenceElementStrategy(), WordprocessingMLParts.MainDocument);

            // These style registrations are keyed to the style definitions part alone, so they
            // apply only while that part is processed.
            docxTransformation
                .AddElementStrategy("style", OoxmlNamespaces.W, new StylesStyleElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("name", OoxmlNamespaces.W, new StylesNameElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("rPrDefault", OoxmlNamespaces.W,
                    new StylesRunPropertiesDefaultElementStrategy(), WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("rPr", OoxmlNamespaces.W, new StylesRunPropertiesElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("lang", OoxmlNamespaces.W, new StylesLanguageElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("noProof", OoxmlNamespaces.W, new StylesNoProofElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions)
                .AddElementStrategy("basedOn", OoxmlNamespaces.W, new StylesBasedOnElementStrategy(),
                    WordprocessingMLParts.StyleDefinitions);


            // The footnotes part also takes both kinds of note reference, so a reference inside a
            // footnote is handled as in the main document, while "footnoteRef" gets the reference
            // mark strategy.
            docxTransformation
                .AddElementStrategy("footnote", OoxmlNamespaces.W, new FootnoteElementStrategy(), WordprocessingMLParts.Footnotes)
                .AddElementStrategy("footnoteRef", OoxmlNamespaces.W, new FootnoteReferenceMarkElementStrategy(), WordprocessingMLParts.Footnotes)
                .AddElementStrategy("footnoteReference", OoxmlNamespaces.W, new FootnoteReferenceElementStrategy(), WordprocessingMLParts.Footnotes)
                .AddElementStrategy("endnoteReference", OoxmlNamespaces.W, new FootnoteReferenceElementStrategy(), WordprocessingMLParts.Footnotes);

            docxTransformation
                .AddElementStrategy("comment", OoxmlNamespaces.W, new CommentElementStrategy(),
                    WordprocessingMLParts.Comments);
        }

        /// <summary>
        /// Takes two namespaces, w and v; only "imagedata" is keyed on v, while "drawing" and
        /// "pict" in w map to the same image strategy type.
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
