/*
 * Wraps the single image rule DTO and a skip attribute in the images element, converting them to
 * and from IImageRules.
 */
using System;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Image;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Image;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects.Image
{
    public class ImageRulesDto
    {
        [XmlElement(ElementName = "image")]
        public ImageRuleDto ImageRule { get; set; }

        [XmlAttribute("skip")]
        public SkipRule Skip { get; set; }
       
        public ImageRulesDto()
        {

        }

        public ImageRulesDto(IImageRules rules)
        {
            if (rules == null)
            {
                throw new ArgumentNullException(nameof(rules));
            }

            ImageRule = new ImageRuleDto(rules.ImageRule);
            Skip = rules.Skip;
        }

        public IImageRules ToImageRules()
        {
            // An absent image element leaves ImageRule null, which reaches ImageRules as null; an
            // absent skip attribute leaves Skip at its default value.
            return new ImageRules(ImageRule?.ToImageRules(), Skip);
        }
    }
}
