/*
 * Maps a w:p start tag to an open paragraph element that carries the state's default paragraph
 * style. On the matching end tag, the paragraph rule for the style the paragraph ended up with
 * decides whether the element is dropped or renamed and decorated. A kept paragraph is closed
 * first. Then the footnotes and comments it referenced are rebuilt from their stored inner XML by
 * feeding each node back through the node strategy manager, using the same state and writer. Their
 * elements are therefore opened only after the paragraph has been closed.
 */
namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using DocxToXml.Core.Docx.Extensions;
    using Elements;
    using Entities;
    using Entities.Impl;
    using Serilog;
    using TransformationRules.Abstractions;
    using TransformationRules.Xml;

    internal sealed class ParagraphElementStrategy : ElementStrategyBase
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
                    Log.ForContext<ParagraphElementStrategy>().Debug("Processing w:p {0}.", XmlNodeType.Element);

                    return ProcessElementNode(
                        reader,
                        writer,
                        settings,
                        state,
                        nodeStrategyManager);
                case XmlNodeType.EndElement:
                    Log.ForContext<ParagraphElementStrategy>().Debug("Processing w:p {0}.", XmlNodeType.EndElement);

                    return ProcessEndElementNode(
                        writer,
                        settings,
                        state,
                        nodeStrategyManager);
                default:
                    return state;
            }
        }

        private IDocxTransformationState ProcessElementNode(
            XmlReader reader,
            XmlWriter writer,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            // The name starts empty and only the default style is known; the real element name is
            // set at the end tag, once any style reference inside the paragraph has updated Style.
            var element = new ParagraphElement(string.Empty, state.DefaultParagraphStyle.UiName, string.Empty)
            {
                Style = state.DefaultParagraphStyle
            };

            state.OpenElement(element);

            // A self-closing <w:p/> yields no EndElement node from the reader, so the end-tag
            // logic runs here or the paragraph would stay open.
            if (reader.IsEmptyElement)
            {
                ProcessEndElementNode(writer, settings, state, nodeStrategyManager);
            }

            return state;
        }

        private IDocxTransformationState ProcessEndElementNode(
            XmlWriter writer,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            // The rule is chosen here, not at the start tag, because a paragraph style strategy
            // may have replaced Style while the paragraph's children were read.
            var paragraphElement = state.CurrentElement.NearestAncestorIncludingSelf<ParagraphElement>();

            var paragraphRule = this.FindParagraphRule(settings.TransformationRules, paragraphElement.Style.UiName);
            
            // Skip always removes the paragraph; SkipIfEmpty removes it only when Empty is true.
            // In both cases the state is still closed to balance the earlier OpenElement, and no
            // footnotes or comments are emitted.
            switch (paragraphRule.Skip)
            {
                case SkipRule.Skip:
                    RemoveElement(paragraphElement);
                    state.CloseElement();

                    return state;
                case SkipRule.SkipIfEmpty:
                    if (!paragraphElement.Empty)
                    {
                        // A non-empty paragraph under SkipIfEmpty is treated exactly like Process.
                        goto case SkipRule.Process;
                    }

                    RemoveElement(paragraphElement);
                    state.CloseElement();

                    return state;
                case SkipRule.Process:
                    // When the rule's local name equals the base class's Asterisk value, the
                    // element is named after its style; e.g. a style with UiName Quote gives an
                    // element named Quote. Otherwise the rule's own local name is used.
                    var localName = paragraphRule.LocalName == Asterisk ? paragraphElement.Style.UiName : paragraphRule.LocalName;
                    paragraphElement.UpdateName(paragraphRule.Prefix, localName, paragraphRule.Namespace);
                    paragraphElement.WithoutTag = paragraphRule.WithoutTag;
                    paragraphElement.Merges = paragraphRule.Merges;

                    foreach (var attr in paragraphRule.Attributes)
                    {
                        paragraphElement.AddAttribute(attr.LocalName, attr.Value);
                    }
                    AddStyleAttributes(settings, paragraphElement, paragraphElement.Style);

                    // The rule's replacements are applied to the paragraph's text elements while
                    // it is still open, before it is closed.
                    foreach (var child in paragraphElement.GetChildren<TextElement>())
                    {
                        child.Text = child.Text.ApplyReplacements(paragraphRule.Replacements);
                    }

                    // The paragraph is closed before notes and comments are processed, so their
                    // elements are not opened inside it.
                    state.CloseElement();

                    // Footnotes and comments are each gated by their own Skip rule; any value
                    // other than Skip, including SkipIfEmpty, processes them.
                    if (settings.TransformationRules.FootnoteRules.Skip != SkipRule.Skip)
                    {
                        this.ProcessFootnotes(writer, paragraphElement.Footnotes, settings, state, nodeStrategyManager);
                    }

                    if (settings.TransformationRules.CommentRules.Skip != SkipRule.Skip)
                    {
                        this.ProcessComments(writer, paragraphElement.Comments, settings, state, nodeStrategyManager);
                    }

                    return state;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The id sequence is copied to a list first and then processed in order, one footnote at a
        /// time.
        /// </summary>
        private void ProcessFootnotes(
            XmlWriter writer,
            IEnumerable<string> footnoteIds,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            foreach (var footnoteId in footnoteIds.ToList())
            {
                this.ProcessFootnote(footnoteId, writer, state, settings, nodeStrategyManager);
            }
        }

        private void ProcessComments(
            XmlWriter writer,
            IEnumerable<string> commentIds,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            foreach (var commentId in commentIds.ToList())
            {
                this.ProcessComment(commentId, writer, state, settings, nodeStrategyManager);
            }
        }

        /// <summary>
        /// Opens a comment element carrying id, author, date and initials, and then runs the
        /// comment's stored inner XML through the strategies chosen for the comments part.
        /// </summary>
        private void ProcessComment(
            string id,
            XmlWriter writer,
            IDocxTransformationState state,
            IDocxTransformationSettings settings,
            INodeStrategyManager nodeStrategyManager)
        {
            IComment comment;

            // An unknown id is reported on the console and skipped without opening any element.
            try
            {
                comment = state.GetCommentById(id);
            }
            catch (KeyNotFoundException)
            {
                Console.WriteLine("Could not find comment with id=" + id + " in " + state.UnitId);
                return;
            }

            var commentElement = new CommentElement(settings.TransformationRules.CommentRules.CommentRule);
            commentElement.AddAttribute("id", comment.Id);
            commentElement.AddAttribute("author", comment.Author);
            // The "s" format gives the sortable pattern yyyy-MM-ddTHH:mm:ss.
            commentElement.AddAttribute("date", comment.Date.ToString("s"));
            commentElement.AddAttribute("initials", comment.Initials);

            state.OpenElement(commentElement);

            // The inner XML may have several top-level nodes, so it is read as a fragment rather
            // than as a document.
            using (var textReader = new StringReader(comment.InnerXml))
            using (var xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                var nameTable = xmlReader.NameTable;
                var read = xmlReader.Read();

                while (read)
                {
                    state = nodeStrategyManager.FindNodeStrategy(
                        xmlReader.LocalName,
                        xmlReader.NamespaceURI,
                        nameTable,
                        WordprocessingMLParts.Comments)
                        .Process(xmlReader, writer, settings, state, nodeStrategyManager);

                    // A strategy that already moved the reader forward, for example by reading
                    // element content, sets SkipRead. The flag is cleared and Read is not called,
                    // so the node the reader now sits on is still dispatched.
                    if (state.SkipRead)
                    {
                        state.SkipRead = false;
                    }
                    else
                    {
                        read = xmlReader.Read();
                    }
                }
            }

            // Balances the OpenElement of the comment element after its whole content has been
            // processed.
            state.CloseElement();
        }

        /// <summary>
        /// Does for one footnote what ProcessComment does for a comment, using the footnotes part
        /// when looking up strategies and numbering the element with the footnote's Sequence.
        /// </summary>
        private void ProcessFootnote(string id, XmlWriter writer, IDocxTransformationState state, IDocxTransformationSettings settings, INodeStrategyManager nodeStrategyManager)
        {
            Log.ForContext<ParagraphElementStrategy>().Debug("Processing footnote {0}.", id);

            IFootnote footnote;

            try
            {
                footnote = state.GetFootnoteById(id);
            }
            catch (KeyNotFoundException exception)
            {
                // A missing footnote is logged as an error and skipped, and no element is opened.
                Log.ForContext<ParagraphElementStrategy>().Error(exception, "Could not find comment with id={0} in {1}", id, state.UnitId);
                return;
            }

            var footnoteElement = new FootnoteElement(settings.TransformationRules.FootnoteRules.FootnoteRule);
            footnoteElement.AddAttribute("id", id);
            footnoteElement.AddAttribute("n", footnote.Sequence.ToString());

            state.OpenElement(footnoteElement);

            using (var textReader = new StringReader(footnote.InnerXml))
            using (var xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                var nameTable = xmlReader.NameTable;
                var read = xmlReader.Read();

                while (read)
                {
                    state = nodeStrategyManager.FindNodeStrategy(
                        xmlReader.LocalName,
                        xmlReader.NamespaceURI,
                        nameTable,
                        WordprocessingMLParts.Footnotes)
                        .Process(xmlReader, writer, settings, state, nodeStrategyManager);

                    if (state.SkipRead)
                    {
                        state.SkipRead = false;
                    }
                    else
                    {
                        read = xmlReader.Read();
                    }
                }
            }

            state.CloseElement();
        }
    }
}
