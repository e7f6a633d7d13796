namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    /// <summary>
    /// Whether an element is left out of the output. The aliases are other names for the same
    /// three values; 0, the value of an absent skip attribute, keeps the element.
    /// </summary>
    public enum SkipRule
    {
        NotSkipped = 0,
        None = NotSkipped,
        Never = NotSkipped,
        Process = NotSkipped,
        Skipped = 1,
        Skip = Skipped,
        Always = Skipped,
        True = Skipped,
        SkipIfEmpty = 2,
        WhenEmpty = SkipIfEmpty
    }
}
