/*
 * Pairs the rule for image elements with a skip setting for images.
 */
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions.Image
{
    public interface IImageRules : IValidatableObject
    {
        IImageRule ImageRule { get; }

        SkipRule Skip { get; }
    }
}
