namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    /// <summary>
    /// The sibling an element is merged with.
    /// </summary>
    public enum MergeElement
    {
        None,
        Previous,
        NextNonEmpty
    }
}
