/*
 * State shared by the element strategies while one unit is transformed. It holds the element tree
 * under construction, with its root and the current open element, and the current style and
 * hyperlink. It also keeps image and hyperlink relationship lists, per-kind counters, and
 * registries of footnotes, comments and styles that are looked up by id.
 */
namespace DocxToXml.Core.Docx
{
    using System.Collections.Generic;
    using Elements;
    using Entities;

    public interface IDocxTransformationState
    {
        string UnitId { get; }

        bool SkipRead { get; set; }

        NonTerminalElement RootElement { get; }

        NonTerminalElement CurrentElement { get; }

        void InsertTerminalElement(TerminalElement element);

        void OpenElement(NonTerminalElement element);

        void CloseElement();

        IStyle DefaultCharacterStyle { get; }

        IStyle DefaultParagraphStyle { get; }

        IStyle CurrentStyle { get; set; }

        /// <summary>
        /// Counters are read-only here and change only through the Reset and Increment methods
        /// below; FootnoteCounter and CommentCounter have neither.
        /// </summary>
        int TableCounter { get; }

        int TableRowCounter { get; }

        int TableCellCounter { get; }

        int FootnoteCounter { get; }

        int ImageCounter { get; }

        int CommentCounter { get; }

        IList<ImageRelationship> ImageRelationships { get; set; }

        string CurrentHyperlink { get; set; }

        IList<HyperlinkRelationship> HyperlinkRelationships { get; set; }

        void ResetTableCounter();

        void ResetTableRowCounter();

        void ResetTableCellCounter();

        void ResetImageCounter();

        void IncrementTableCounter();

        void IncrementTableCellCounter();

        void IncrementTableRowCounter();

        void IncrementImageCounter();

        IFootnote GetFootnoteById(string id);

        IComment GetCommentById(string id);

        IStyle GetStyleById(string id);

        void AddFootnote(IFootnote footnote);

        void AddComment(IComment comment);

        void AddStyle(IStyle style);

        IFootnote[] FootnotesCopy { get; }

        IComment[] CommentsCopy { get; }

        IStyle[] StylesCopy { get; }
    }
}
