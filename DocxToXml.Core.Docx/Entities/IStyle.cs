/*
 * Read-only description of a document style: its names, flags and language, the style it is based
 * on (as an id and as an object), and its run formatting, plus the StyleType classification.
 */
namespace DocxToXml.Core.Docx.Entities
{
    using System;

    public interface IStyle
    {
        string Id { get; }

        string Name { get; }

        string UiName { get; }

        bool IsCustom { get; }

        bool IsDefault { get; }

        bool IsUsed { get; }

        string Language { get; }

        StyleType Type { get; }

        string BasedOnStyleId { get; }

        IStyle BasedOnStyle { get; }

        bool? NoProof { get; }

        IRunFormatting RunFormatting { get; }
    }

    public enum StyleType
    {
        Paragraph,
        Character,
        Table,
        Numbering,
        Unknown,
    }
}
