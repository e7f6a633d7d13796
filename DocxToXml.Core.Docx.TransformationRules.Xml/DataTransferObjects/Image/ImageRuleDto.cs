/*
 * Carries the image rule's prefix, local name and namespace as XML attributes, converting from
 * IImageRule for saving and back to an ImageRule after loading.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Image;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Image;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Image
{
    public class ImageRuleDto
    {
        [XmlAttribute("prefix")]
        public string Prefix { get; set; }

        [XmlAttribute("localName")]
        public string LocalName { get; set; }

        [XmlAttribute("namespace")]
        public string Namespace { get; set; }

        public ImageRuleDto()
        {

        }

        /// <summary>
        /// Throws ArgumentNullException on a null rule, which is how ImageRulesDto fails when the
        /// image rule set has no image rule.
        /// </summary>
        public ImageRuleDto(IImageRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule));
            }

            Prefix = rule.Prefix;
            LocalName = rule.LocalName;
            Namespace = rule.Namespace;
        }

        public IImageRule ToImageRules()
        {
            return new ImageRule(Prefix, LocalName, Namespace);
        }
    }
}
