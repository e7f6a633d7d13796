using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Comment;
using DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Footnote;
using DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Image;
using DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Table;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation;
using Attribute = DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Attribute;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects
{
    [XmlRoot(ElementName = "transformationRules")]
    public class DocxTransformationRulesDto
    {
        /// <summary>
        /// If the attribute is absent on load, LastUpdated stays at default(DateTime).
        /// </summary>
        [XmlAttribute(AttributeName = "lastUpdated")]
        public DateTime LastUpdated { get; set; }

        [XmlElement(ElementName = "root")]
        public RootRulesDto RootRules { get; set; }

        [XmlArray(ElementName = "paragraphs")]
        [XmlArrayItem(ElementName = "paragraphRule")]
        public List<ParagraphRuleDto> ParagraphRules { get; set; }

        [XmlArray(ElementName = "textRuns")]
        [XmlArrayItem(ElementName = "textRunRule")]
        public List<TextRunRuleDto> TextRunRules { get; set; }

        [XmlArray(ElementName = "replacements")]
        [XmlArrayItem(ElementName = "replacement")]
        public List<Replacement> Replacements { get; set; }

        [XmlElement(ElementName = "tables")]
        public TableRulesDto TableRules { get; set; }

        [XmlElement(ElementName = "comments")]
        public CommentRulesDto CommentRules { get; set; }

        [XmlElement(ElementName = "footnotes")]
        public FootnoteRulesDto FootnoteRules { get; set; }

        [XmlElement(ElementName = "images")]
        public ImageRulesDto ImageRules { get; set; }

        public DocxTransformationRulesDto()
        {

        }

        /// <summary>
        /// Builds the serializable form of the rules; the paragraph and text-run dictionaries
        /// become the lists of their rules.
        /// </summary>
        public DocxTransformationRulesDto(IDocxTransformationRules rules)
        {
            // A null rules throws here; the section DTO constructors check their own argument,
            // except RootRulesDto, which reads rootRules directly, so the root section must be
            // non-null.
            if (rules == null)
            {
                throw new ArgumentNullException(nameof(rules));
            }

            LastUpdated = rules.LastUpdated;
            RootRules = new RootRulesDto(rules.RootRules);
            // Only the dictionary values are saved; the keys are dropped and rebuilt from each
            // rule's StyleUiName on load.
            ParagraphRules = rules.ParagraphRules.Values.Select(r => new ParagraphRuleDto(r)).ToList();
            TextRunRules = rules.TextRunRules.Values.Select(r => new TextRunRuleDto(r)).ToList();
            // Each replacement is copied into a new Replacement built from What and With, whatever
            // IReplacement type the rule set held.
            Replacements = rules.Replacements.Select(r => new Replacement(r.What, r.With)).ToList();
            TableRules = new TableRulesDto(rules.TableRules);
            CommentRules = new CommentRulesDto(rules.CommentRules);
            FootnoteRules = new FootnoteRulesDto(rules.FootnoteRules);
            ImageRules = new ImageRulesDto(rules.ImageRules);
        }

        /// <summary>
        /// Turns the loaded file into rules. Paragraph and text-run rules are keyed by their style's
        /// UI name, and an absent section is passed on as null, so DocxTransformationRules falls
        /// back to its defaults.
        /// </summary>
        public IDocxTransformationRules ToDocxTransformationRules()
        {
            // Two paragraph rules, or two text-run rules, with the same StyleUiName make
            // ToDictionary throw ArgumentException, so each style may appear once per list. The
            // constructor takes footnote rules before comment rules, the reverse of this class's
            // property order, so keep the arguments in this order when editing.
            return new DocxTransformationRules(
                LastUpdated,
                RootRules?.ToRootRules(),
                ParagraphRules?.Select(r => r.ToParagraphRule()).ToDictionary(r => r.StyleUiName),
                TextRunRules?.Select(r => r.ToTextRunRule()).ToDictionary(r => r.StyleUiName),
                Replacements?.Select(r => (IReplacement)r).ToArray(),
                TableRules?.ToTableRules(),
                FootnoteRules?.ToFootnoteRules(),
                CommentRules?.ToCommentRules(),
                ImageRules?.ToImageRules());
        }
    }

    /// <summary>
    /// Element-level settings shared by paragraph and text-run rules and written as their nested
    /// element child: the skip and withoutTag settings plus name, prefix and namespace. An absent
    /// withoutTag attribute reads as false.
    /// </summary>
    public class ElementDto
    {
        [XmlAttribute(AttributeName = "skip")]
        public SkipRule Skip { get; set; }

        [XmlAttribute(AttributeName = "withoutTag")]
        public bool WithoutTag { get; set; }

        /// <summary>
        /// The attribute is called name here but localName in the other rule DTOs, so rule files
        /// must use name inside element.
        /// </summary>
        [XmlAttribute(AttributeName = "name")]
        public string LocalName { get; set; }

        [XmlAttribute(AttributeName = "prefix")]
        public string Prefix { get; set; }

        [XmlAttribute(AttributeName = "namespace")]
        public string Namespace { get; set; }
    }

    /// <summary>
    /// Root settings: local name, prefix, namespace and extra attributes, which are listed as
    /// addAttribute items under an attributes element.
    /// </summary>
    public class RootRulesDto
    {
        [XmlArrayItem(ElementName = "addAttribute")]
        [XmlArray(ElementName = "attributes")]
        public Attribute[] Attributes { get; set; }

        [XmlAttribute(AttributeName = "prefix")]
        public string Prefix { get; set; }

        [XmlAttribute(AttributeName = "namespace")]
        public string Namespace { get; set; }

        [XmlAttribute(AttributeName = "localName")]
        public string LocalName { get; set; }

        public RootRulesDto()
        {

        }

        /// <summary>
        /// There is no null check on rootRules. A null Attributes gives an empty array, and each
        /// entry is rebuilt as a concrete Attribute from its LocalName and Value; for example, two
        /// IAttribute values give a two-element Attribute array.
        /// </summary>
        public RootRulesDto(IRootRules rootRules)
        {
            Attributes = new Attribute[rootRules.Attributes?.Length ?? 0];
            for (int i = 0; i < Attributes.Length; i++)
            {
                IAttribute attribute = rootRules.Attributes[i];
                Attributes[i] = new Attribute(attribute.LocalName, attribute.Value);
            }

            Prefix = rootRules.Prefix;
            LocalName = rootRules.LocalName;
            Namespace = rootRules.Namespace;
        }

        public IRootRules ToRootRules()
        {
            // The deserialized Attribute objects go into a new IAttribute array of the same
            // length; a null Attributes yields a zero-length array rather than null.
            var attributes = new IAttribute[Attributes?.Length ?? 0];

            for (int i = 0; i < attributes.Length; i++)
            {
                attributes[i] = Attributes[i];
            }

            return new RootRules(
                Prefix,
                LocalName,
                Namespace,
                attributes
            );
        }
    }

    /// <summary>
    /// One paragraph rule, tied to the style named in forStyle, with added attributes, replacements
    /// and merges as arrays and its element settings in the nested element child.
    /// </summary>
    public class ParagraphRuleDto
    {
        [XmlAttribute(AttributeName = "forStyle")]
        public string Style { get; set; }

        [XmlArray(ElementName = "attributes")]
        [XmlArrayItem(ElementName = "addAttribute")]
        public Attribute[] Attributes { get; set; }

        [XmlArrayItem(ElementName = "replacement")]
        [XmlArray(ElementName = "replacements")]
        public Replacement[] Replacements { get; set; }

        [XmlArrayItem(ElementName = "merge")]
        [XmlArray(ElementName = "merges")]
        public Merge[] Merges { get; set; }

        [XmlElement(ElementName = "element")]
        public ElementDto Element { get; set; }

        public ParagraphRuleDto()
        {

        }

        public ParagraphRuleDto(IParagraphRule paragraphRule)
        {
            // Each array is sized from its source, with null counted as length zero, so the loops
            // below copy nothing for missing lists; for example, 2 attributes, null replacements
            // and 1 merge give arrays of lengths 2, 0 and 1.
            Attributes = new Attribute[paragraphRule.Attributes?.Length ?? 0];
            Replacements = new Replacement[paragraphRule.Replacements?.Length ?? 0];
            Merges = new Merge[paragraphRule.Merges?.Length ?? 0];

            for (int i = 0; i < Attributes.Length; i++)
            {
                IAttribute attribute = paragraphRule.Attributes[i];
                Attributes[i] = new Attribute(attribute.LocalName, attribute.Value);
            }

            for (int i = 0; i < Replacements.Length; i++)
            {
                IReplacement replacement = paragraphRule.Replacements[i];
                Replacements[i] = new Replacement(replacement.What, replacement.With);
            }

            for (int i = 0; i < Merges.Length; i++)
            {
                IMerge merge = paragraphRule.Merges[i];
                Merges[i] = new Merge(merge.MergeElement, merge.Name);
            }

            // Skip, tagging, name, prefix and namespace go into the nested element child rather than
            // onto the rule itself.
            Element = new ElementDto
            {
                LocalName = paragraphRule.LocalName,
                WithoutTag = paragraphRule.WithoutTag,
                Skip = paragraphRule.Skip,
                Namespace = paragraphRule.Namespace,
                Prefix = paragraphRule.Prefix
            };
            Style = paragraphRule.StyleUiName;
        }

        public IParagraphRule ToParagraphRule()
        {
            // The deserialized arrays are null when their wrapper element is absent; they become
            // empty interface-typed arrays, and present entries are placed into fresh arrays of
            // equal length.
            IAttribute[] attributes = new IAttribute[Attributes?.Length ?? 0];
            IReplacement[] replacements = new IReplacement[Replacements?.Length ?? 0];
            IMerge[] merges = new IMerge[Merges?.Length ?? 0];

            for (int i = 0; i < attributes.Length; i++)
            {
                attributes[i] = Attributes[i];
            }

            for (int i = 0; i < replacements.Length; i++)
            {
                replacements[i] = Replacements[i];
            }

            for (int i = 0; i < merges.Length; i++)
            {
                merges[i] = Merges[i];
            }

            // Element is read without a null check, so the element child must be present in the
            // file; Style sits between LocalName and Namespace in ParagraphRule's argument list.
            return new ParagraphRule(attributes, replacements, merges, Element.Skip, Element.WithoutTag,
                Element.LocalName, this.Style, Element.Namespace, Element.Prefix);
        }
    }

    /// <summary>
    /// Text-run counterpart of ParagraphRuleDto with the same XML shape (forStyle, attributes,
    /// replacements, merges and an element child), converted to and from ITextRunRule.
    /// </summary>
    public class TextRunRuleDto
    {
        [XmlAttribute(AttributeName = "forStyle")]
        public string Style { get; set; }

        [XmlArrayItem(ElementName = "addAttribute")]
        [XmlArray(ElementName = "attributes")]
        public Attribute[] Attributes { get; set; }

        [XmlArray(ElementName = "replacements")]
        [XmlArrayItem(ElementName = "replacement")]
        public Replacement[] Replacements { get; set; }

        [XmlArrayItem(ElementName = "merge")]
        [XmlArray(ElementName = "merges")]
        public Merge[] Merges { get; set; }

        [XmlElement(ElementName = "element")]
        public ElementDto Element { get; set; }

        public TextRunRuleDto()
        {

        }

        public TextRunRuleDto(ITextRunRule textRunRule)
        {
            // Here too, null source arrays become empty ones, which keeps the copy loops within
            // bounds.
            Attributes = new Attribute[textRunRule.Attributes?.Length ?? 0];
            Replacements = new Replacement[textRunRule.Replacements?.Length ?? 0];
            Merges = new Merge[textRunRule.Merges?.Length ?? 0];

            for (int i = 0; i < Attributes.Length; i++)
            {
                IAttribute attribute = textRunRule.Attributes[i];
                Attributes[i] = new Attribute(attribute.LocalName, attribute.Value);
            }

            for (int i = 0; i < Replacements.Length; i++)
            {
                IReplacement replacement = textRunRule.Replacements[i];
                Replacements[i] = new Replacement(replacement.What, replacement.With);
            }

            for (int i = 0; i < Merges.Length; i++)
            {
                IMerge merge = textRunRule.Merges[i];
                Merges[i] = new Merge(merge.MergeElement, merge.Name);
            }

            Element = new ElementDto
            {
                Skip = textRunRule.Skip,
                WithoutTag = textRunRule.WithoutTag,
                LocalName = textRunRule.LocalName,
                Namespace = textRunRule.Namespace,
                Prefix = textRunRule.Prefix
            };
            
            Style = textRunRule.StyleUiName;
        }

        public ITextRunRule ToTextRunRule()
        {
            // Same copy as ToParagraphRule: each present list goes into a fresh interface array of
            // equal length, and null lists become empty arrays.
            IAttribute[] attributes = new IAttribute[Attributes?.Length ?? 0];
            IReplacement[] replacements = new IReplacement[Replacements?.Length ?? 0];
            IMerge[] merges = new IMerge[Merges?.Length ?? 0];

            for (int i = 0; i < attributes.Length; i++)
            {
                attributes[i] = Attributes[i];
            }

            for (int i = 0; i < replacements.Length; i++)
            {
                replacements[i] = Replacements[i];
            }

            for (int i = 0; i < merges.Length; i++)
            {
                merges[i] = Merges[i];
            }

            // This needs a loaded element child; the arguments follow ParagraphRule's order, with
            // Style between the local name and the namespace.
            return new TextRunRule(attributes, replacements, merges, Element.Skip, Element.WithoutTag,
                Element.LocalName, Style, Element.Namespace, Element.Prefix);
        }
    }
}
