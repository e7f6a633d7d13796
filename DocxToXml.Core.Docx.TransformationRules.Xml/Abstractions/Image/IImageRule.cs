using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions.Image
{
    /// <summary>
    /// Names the element written for an image.
    /// </summary>
    public interface IImageRule : IValidatableObject
    {
        string Prefix { get; }

        string LocalName { get; }

        string Namespace { get; }
    }
}
