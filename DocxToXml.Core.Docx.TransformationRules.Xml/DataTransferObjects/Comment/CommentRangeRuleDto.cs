/*
 * Carries the comment-range rule's prefix, local name and namespace as XML attributes, converting
 * from an ICommentRangeRule for saving and back to a CommentRangeRule after loading.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Comment;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Comment
{
    public class CommentRangeRuleDto
    {
        [XmlAttribute("prefix")]
        public string Prefix { get; set; }

        [XmlAttribute("localName")]
        public string LocalName { get; set; }

        [XmlAttribute("namespace")]
        public string Namespace { get; set; }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the object before it
        /// fills in the attributes.
        /// </summary>
        public CommentRangeRuleDto()
        {

        }

        public CommentRangeRuleDto(ICommentRangeRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule));
            }

            Prefix = rule.Prefix;
            LocalName = rule.LocalName;
            Namespace = rule.Namespace;
        }

        public ICommentRangeRule ToCommentRangeRule()
        {
            // An attribute missing from the file leaves its property null, and that null is passed
            // on unchanged.
            return new CommentRangeRule(Prefix, LocalName, Namespace);
        }
    }
}
