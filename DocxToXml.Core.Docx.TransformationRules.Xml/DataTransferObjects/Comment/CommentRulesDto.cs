/*
 * Groups the comment and comment-range rule DTOs with a skip attribute under one comments element,
 * converting the whole group to and from ICommentRules.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Comment;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Comment
{
    public class CommentRulesDto
    {
        [XmlElement(ElementName = "comment")]
        public CommentRuleDto CommentRule { get; set; }

        [XmlElement(ElementName = "commentRange")]
        public CommentRangeRuleDto CommentRangeRule { get; set; }

        [XmlAttribute("skip")]
        public SkipRule Skip { get; set; }
       
        public CommentRulesDto()
        {

        }

        /// <summary>
        /// Both sub-rules are wrapped in their DTOs, whose constructors throw ArgumentNullException
        /// when rules.CommentRule or rules.CommentRangeRule is null, so saving needs both to be
        /// present.
        /// </summary>
        public CommentRulesDto(ICommentRules rules)
        {
            if (rules == null)
            {
                throw new ArgumentNullException(nameof(rules));
            }

            CommentRule = new CommentRuleDto(rules.CommentRule);
            CommentRangeRule = new CommentRangeRuleDto(rules.CommentRangeRule);
            Skip = rules.Skip;
        }

        public ICommentRules ToCommentRules()
        {
            // Reading is looser than writing: a missing comment or commentRange element leaves its
            // DTO null, and the ?. hands null to CommentRules instead of throwing.
            return new CommentRules(CommentRule?.ToCommentRule(), CommentRangeRule?.ToCommentRangeRule(), Skip);
        }
    }
}
