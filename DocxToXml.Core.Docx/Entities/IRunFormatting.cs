namespace DocxToXml.Core.Docx.Entities
{
    /// <summary>
    /// Run properties read from a style; null means the style does not set the value.
    /// </summary>
    public interface IRunFormatting
    {
        string Lang { get; }

        bool? NoProof { get; }
    }
}
