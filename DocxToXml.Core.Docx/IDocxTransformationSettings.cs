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
        /// Gives each paragraph and text-run element the name and type of its style as attributes.
        /// </summary>
        bool StyleNamesAsAttributes { get; }

        /// <summary>
        /// Holds the replacements that text elements apply during pre-write.
        /// </summary>
        IDocxTransformationRules TransformationRules { get; }
    }
}
