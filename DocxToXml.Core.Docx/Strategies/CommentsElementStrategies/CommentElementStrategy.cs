/*
 * Turns a comment element of the comments part into a Comment entity on the transformation state.
 * Only start tags are handled. The id, date, initials and author attributes in the
 * WordprocessingML main namespace are read first. Then the element's content is consumed whole
 * with ReadInnerXml and kept as InnerXml, while Sequence takes the state's CommentCounter at that
 * moment.
 */
using System.Xml;
using DocxToXml.Core.Docx.Entities.Impl;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;

namespace DocxToXml.Core.Docx.Strategies.CommentsElementStrategies
{
    internal sealed class CommentElementStrategy : ElementStrategyBase
    {
        private const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public override IDocxTransformationState Process(XmlReader reader, XmlWriter writer, IDocxTransformationSettings settings, IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                return state;
            }

            return ProcessElementNode(reader, settings.TransformationRules.CommentRules, state);
        }

        private IDocxTransformationState ProcessElementNode(XmlReader reader, ICommentRules commentRules, IDocxTransformationState state)
        {
            // Returns with the reader still on the start tag and SkipRead unset, so the part
            // reader steps into the comment's children and ignores any not named "comment".
            if (commentRules.Skip == SkipRule.Always)
            {
                return state;
            }

            var id = reader.GetAttribute("id", W);
            var date = reader.GetAttribute("date", W);
            var initials = reader.GetAttribute("initials", W);
            var author = reader.GetAttribute("author", W);
            // Attributes must be read before this call, which moves the reader past the element's
            // end tag.
            var innerxml = reader.ReadInnerXml();

            // A missing date becomes DateTime.MinValue. A present one is parsed as UTC and throws
            // FormatException if malformed.
            var dt = date == null ? System.DateTime.MinValue : XmlConvert.ToDateTime(date, XmlDateTimeSerializationMode.Utc);

            // Comments without a usable id are dropped. SkipRead is set either way, because
            // ReadInnerXml has already moved the reader.
            state.SkipRead = true;
            if (!string.IsNullOrWhiteSpace(id))
            {
                var comment = new Entities.Impl.Comment {
                    Id = id,
                    Author = author,
                    Initials = initials,
                    Date = dt,
                    Sequence = state.CommentCounter,
                    InnerXml = innerxml
                };
               state.AddComment(comment);

            }

            return state;
        }

    }
}
