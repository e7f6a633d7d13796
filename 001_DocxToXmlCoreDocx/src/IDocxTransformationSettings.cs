namespace DocxToXml.Core.Docx
{
    using System.Text;
    using Abstractions;
    using TransformationRules.Abstractions;

    public interface IDocxTransformationSettings : IValidatableObject
    {
        Encoding Encoding { get; }

        bool Indent { get; }

        string IndentChars { get; }

        bool PreserveSpace { get; }

        /// <summary>
        /// Holds the replacements that text elements apply during pre-write.
        /// </summary>
        IDocxTransformationRules TransformationRules { get; }
    }
}
