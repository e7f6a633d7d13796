/*
 * Element node for an image, named from its IImageRule; AddUrlAttribute stores the given value in
 * an attribute called "url".
 */
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Image;

namespace DocxToXml.Core.Docx.Elements
{
    internal sealed class ImageElement : NonTerminalElement
    {
        private const string UrlAttributeName = "url";

        public void AddUrlAttribute(string value)
        {
            AddAttribute(UrlAttributeName, value);
        }

        public ImageElement(IImageRule rule)
            : base(rule.Prefix, rule.LocalName, rule.Namespace)
        {
        }
    }
}
