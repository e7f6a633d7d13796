/*
 * Handles a comment reference. The comment's id is recorded on the nearest enclosing paragraph,
 * and an empty CommentRangeElement of type "empty" is added at the current position. Skip Always
 * in the comment rules, or a missing id, leaves the state untouched.
 */
using System.Xml;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;

namespace DocxToXml.Core.Docx.Strategies.CommentsElementStrategies
{
    internal sealed class CommentReferenceElementStrategy : ElementStrategyBase
    {
        /// <inheritdoc />
        public override IDocxTransformationState Process(XmlReader reader, XmlWriter writer, IDocxTransformationSettings settings, IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            ICommentRules rules = settings.TransformationRules.CommentRules;
            if (rules.Skip == SkipRule.Always)
            {
                return state;
            }

            var id = reader.GetAttribute("id", OoxmlNamespaces.W);
            
            if (id != null)
            {
                // The search includes the current element itself, so a reference met while a
                // paragraph is current attaches to that paragraph.
                var paraElement = state.CurrentElement.NearestAncestorIncludingSelf<ParagraphElement>();
                paraElement.Comments.Add(id);
                
                var elem = new CommentRangeElement(rules.CommentRangeRule);
                elem.AddAttribute("id", id);
                // The type is set through AddAttribute here, while the start and end strategies
                // use AddTypeAttribute.
                elem.AddAttribute("type", "empty");
                state.OpenElement(elem);
                state.CloseElement();  //Empty
            }
            return state;
        }
    }
}
