using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    /// <summary>
    /// Names the root element and the attributes it carries.
    /// </summary>
    public interface IRootRules : IValidatableObject
    {
        IAttribute[] Attributes { get; }

        string Prefix { get; }

        string Namespace { get; }

        string LocalName { get; }
    }
}
