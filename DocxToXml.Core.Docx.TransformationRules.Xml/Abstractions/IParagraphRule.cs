using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    /// <summary>
    /// Rule for paragraphs of the style StyleUiName; a LocalName of "*" takes the style's name.
    /// </summary>
    public interface IParagraphRule : IValidatableObject
    {
        IAttribute[] Attributes { get; }

        IReplacement[] Replacements { get; }

        IMerge[] Merges { get; }

        SkipRule Skip { get; }

        bool WithoutTag { get; }

        string LocalName { get; }

        string StyleUiName { get; }

        string Prefix { get; }

        string Namespace { get; }
    }
}
