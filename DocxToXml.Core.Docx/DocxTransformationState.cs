/*
 * Holds the mutable state of one DOCX-to-XML run for a single unit. That state is an element tree
 * under construction, numbering counters for tables, rows, cells, footnotes, comments, endnotes
 * and images, and lookup tables for styles, footnotes, comments and relationships. Strategies
 * receive it, change it and return it, so they all share one instance. The tree is built by
 * pairing OpenElement with CloseElement, which move CurrentElement down into a new child and back
 * up to its parent, while terminal elements go under whichever element is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.Entities.NullObjects;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using Serilog;

namespace DocxToXml.Core.Docx
{
    internal sealed class DocxTransformationState:IDocxTransformationState
    {
        /// <summary>
        /// unitId must not be null. The RootElement built from rootRules is also the first
        /// CurrentElement, so the tree starts at the root.
        /// </summary>
        public DocxTransformationState(string unitId, IRootRules rootRules)
        {
            if (unitId == null)
                throw new ArgumentNullException(nameof(unitId));

            this.UnitId = unitId;
            this.RootElement = new RootElement(rootRules);
            this.CurrentElement = this.RootElement;
        }

        public string UnitId { get; }
        
        public bool SkipRead { get; set; }

        public NonTerminalElement RootElement { get; }

        public NonTerminalElement CurrentElement { get; private set; }

        /// <summary>
        /// Appends under CurrentElement without moving the cursor.
        /// </summary>
        public void InsertTerminalElement(TerminalElement element)
        {
            this.CurrentElement.AddChildElement(element);
        }

        /// <summary>
        /// Attaches the element under CurrentElement and then makes it current, so later inserts
        /// land inside it until CloseElement is called.
        /// </summary>
        public void OpenElement(NonTerminalElement element)
        {
            this.CurrentElement.AddChildElement(element);
            this.CurrentElement = element;
        }

        /// <summary>
        /// Marks CurrentElement closed and steps up to its Parent. Each call should pair with one
        /// OpenElement, since an extra call leaves the cursor above the element still being filled.
        /// </summary>
        public void CloseElement()
        {
            this.CurrentElement.ToClosedState();
            this.CurrentElement = this.CurrentElement.Parent;
        }

        #region table counter

        /// <summary>
        /// The table, row and cell counters start at 1 and change only through their Reset and
        /// Increment methods. For example, a reset followed by two increments gives 3.
        /// </summary>
        public int TableCounter { get; private set; } = 1;

        public void ResetTableCounter()
        {
            this.TableCounter = 1;
        }

        public void IncrementTableCounter()
        {
            this.TableCounter++;
        }

        #endregion

        #region table row counter

        public int TableRowCounter { get; private set; } = 1;

        public void ResetTableRowCounter()
        {
            this.TableRowCounter = 1;
        }

        public void IncrementTableRowCounter()
        {
            this.TableRowCounter++;
        }

        #endregion

        #region table cell counter

        public int TableCellCounter { get; private set; } = 1;

        public void ResetTableCellCounter()
        {
            Log.ForContext<DocxTransformationState>().Debug("Resetting {0} from {1} to 1", nameof(this.TableCellCounter), this.TableCellCounter);

            this.TableCellCounter = 1;
        }

        public void IncrementTableCellCounter()
        {
            this.TableCellCounter++;

            Log.ForContext<DocxTransformationState>().Debug("Incremented {0} to {1}", nameof(this.TableCellCounter), this.TableCellCounter);
        }

        #endregion

        #region styles

        public IDictionary<string, Entities.IStyle> Styles { get; set; } = new Dictionary<string, Entities.IStyle>();

        /// <summary>
        /// CurrentStyle and the two defaults start as NullStyle instances rather than null.
        /// </summary>
        public Entities.IStyle CurrentStyle { get; set; } = new NullStyle();

        public Entities.IStyle DefaultCharacterStyle { get; set; } = new NullStyle();

        public Entities.IStyle DefaultParagraphStyle { get; set; } = new NullStyle();

        /// <summary>
        /// Each access builds a new array of the current values, so styles added later do not
        /// appear in an array already taken. FootnotesCopy and CommentsCopy work the same way.
        /// </summary>
        public Entities.IStyle[] StylesCopy => this.Styles.Values.ToArray();

        /// <summary>
        /// Styles are keyed by Id. A second style with an Id already present makes Dictionary.Add
        /// throw ArgumentException, and that exception reaches the caller.
        /// </summary>
        public void AddStyle(Entities.IStyle style)
        {
            try
            {
                this.Styles.Add(style.Id, style);
            }
            catch (ArgumentException)
            {
                throw;
            }
        }

        /// <summary>
        /// A null id throws ArgumentNullException, but an unknown id returns null instead of
        /// throwing.
        /// </summary>
        public Entities.IStyle GetStyleById(string id)
        {
            if (id == null) throw new ArgumentNullException(nameof(id));
            if (!this.Styles.ContainsKey(id))
            {
                return null;
            }
            return this.Styles[id];
        }


        #endregion

        #region footnotes

        /// <summary>
        /// Rises by one after each successful AddFootnote, so after two footnotes are added from
        /// the start it is 3.
        /// </summary>
        public int FootnoteCounter { get; private set; } = 1;

        public IDictionary<string, Entities.IFootnote> Footnotes { get; set; } =
            new Dictionary<string, Entities.IFootnote>();

        private void ResetFootnoteCounter()
        {
            Log.ForContext<DocxTransformationState>().Debug("Resetting {0} from {1} to 1", nameof(this.FootnoteCounter), this.FootnoteCounter);

            this.FootnoteCounter = 1;
        }

        private void IncrementFootnoteCounter()
        {
            this.FootnoteCounter++;

            Log.ForContext<DocxTransformationState>().Debug("Incremented {0} to {1}", nameof(this.FootnoteCounter), this.FootnoteCounter);
        }

        public Entities.IFootnote[] FootnotesCopy => this.Footnotes.Values.ToArray();

        /// <summary>
        /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException.
        /// GetCommentById behaves the same way.
        /// </summary>
        public Entities.IFootnote GetFootnoteById(string id)
        {
            return this.Footnotes[id];
        }

        /// <summary>
        /// A duplicate Id throws ArgumentException before the increment is reached, which leaves
        /// the counter unchanged.
        /// </summary>
        public void AddFootnote(Entities.IFootnote footnote)
        {
            try
            {
                this.Footnotes.Add(footnote.Id, footnote);
            }
            catch (ArgumentException)
            {
                throw;
            }
            this.IncrementFootnoteCounter();
        }

        #endregion

        #region comments

        /// <summary>
        /// Follows the same rule as FootnoteCounter: it starts at 1, rises once per added comment,
        /// and ResetCommentCounter sets it back to 1.
        /// </summary>
        public int CommentCounter { get; private set; } = 1;

        public IDictionary<string, Entities.IComment> Comments { get; set; } =
            new Dictionary<string, Entities.IComment>();

        public void ResetCommentCounter()
        {
            Log.ForContext<DocxTransformationState>().Debug("Resetting {0} from {1} to 1", nameof(this.CommentCounter), this.CommentCounter);

            this.CommentCounter = 1;
        }

        private void IncrementCommentCounter()
        {
            this.CommentCounter++;

            Log.ForContext<DocxTransformationState>().Debug("Incremented {0} to {1}", nameof(this.CommentCounter), this.CommentCounter);
        }

        public Entities.IComment[] CommentsCopy => this.Comments.Values.ToArray();

        public Entities.IComment GetCommentById(string id)
        {
            return this.Comments[id];
        }

        public void AddComment(Entities.IComment comment)
        {
            try
            {
                this.Comments.Add(comment.Id, comment);
            }
            catch (ArgumentException)
            {
                throw;
            }
            this.IncrementCommentCounter();
        }

        #endregion

        #region endnotes

        /// <summary>
        /// Nothing here ties this counter to a dictionary insert. It moves only through its public
        /// Reset and Increment methods.
        /// </summary>
        public int EndnoteCounter { get; private set; } = 1;

        public IDictionary<string, Entities.IEndnote> Endnotes { get; set; } =
            new Dictionary<string, Entities.IEndnote>();

        public void ResetEndnoteCounter()
        {
            this.EndnoteCounter = 1;
        }

        public void IncrementEndnoteCounter()
        {
            this.EndnoteCounter++;

            Log.ForContext<DocxTransformationState>().Debug("Incremented {0} to {1}", nameof(this.EndnoteCounter), this.EndnoteCounter);
        }

        #endregion

        #region images

        public int ImageCounter { get; private set; } = 1;

        public void ResetImageCounter()
        {
            Log.ForContext<DocxTransformationState>().Debug("Resetting {0} from {1} to 1", nameof(this.ImageCounter), this.ImageCounter);

            this.ImageCounter = 1;
        }

        public void IncrementImageCounter()
        {
            this.ImageCounter++;

            Log.ForContext<DocxTransformationState>().Debug("Incremented {0} to {1}", nameof(this.ImageCounter), this.ImageCounter);
        }

        /// <summary>
        /// ImageCounter's methods leave this list untouched.
        /// </summary>
        public IList<Entities.ImageRelationship> ImageRelationships { get; set; } =
            new List<Entities.ImageRelationship>();

        #endregion

        #region hyperlink

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string CurrentHyperlink { get; set; } = string.Empty;

        public IList<Entities.HyperlinkRelationship> HyperlinkRelationships { get; set; } =
            new List<Entities.HyperlinkRelationship>();

        #endregion
    }
}
