/*
 * Emits an empty CommentRangeElement of type "start" for a comment range start marker. It carries
 * the marker's id from the OoxmlNamespaces.W namespace and is built from the comment range rule,
 * then opened and closed at once on the state. The reader is left where it is.
 */
using System.Xml;
using DocxToXml.Core.Docx.Elements;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;

namespace DocxToXml.Core.Docx.Strategies.CommentsElementStrategies
{
    internal sealed class CommentRangeStartElementStrategy : ElementStrategyBase
    {
        private const string CommentElementName = "znacka_komentare";
        public override IDocxTransformationState Process(XmlReader reader, XmlWriter writer, IDocxTransformationSettings settings, IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            ICommentRules rules = settings.TransformationRules.CommentRules;
            if (rules.Skip == SkipRule.Always)
            {
                return state;
            }

            var id = reader.GetAttribute("id", OoxmlNamespaces.W);
            // A marker without an id emits nothing, and neither does Skip Always in the comment
            // rules.
            if (id != null)
            {
                var elem = new CommentRangeElement(rules.CommentRangeRule);
                elem.AddAttribute("id", id);
                elem.AddTypeAttribute("start");
                state.OpenElement(elem);
                state.CloseElement();
            }
            
            return state;
        }
    }
}
