/*
 * Holds a style's properties as settable values. The copy constructor lets a new style start from
 * an existing one and change only some values.
 */
namespace DocxToXml.Core.Docx.Entities.Impl
{
    /// <summary>
    /// Settable holder. The style strategies build each new style as a copy of the current one.
    /// </summary>
    internal class Style : IStyle
    {
        public Style()
        {
        }

        /// <summary>
        /// Copies each value one by one; a null source throws on the first read. BasedOnStyle and
        /// RunFormatting are references, so the copy shares those objects with its source.
        /// </summary>
        public Style(IStyle style)
        {
            Id = style.Id;
            Name = style.Name;
            UiName = style.UiName;
            IsCustom = style.IsCustom;
            IsDefault = style.IsDefault;
            IsUsed = style.IsUsed;
            Language = style.Language;
            Type = style.Type;
            BasedOnStyleId = style.BasedOnStyleId;
            BasedOnStyle = style.BasedOnStyle;
            NoProof = style.NoProof;
            RunFormatting = style.RunFormatting;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string UiName { get; set; }
        public bool IsCustom { get; set; }
        public bool IsDefault { get; set; }
        public bool IsUsed { get; set; }
        public string Language { get; set; }
        public StyleType Type { get; set; }
        public string BasedOnStyleId { get; set; }
        public IStyle BasedOnStyle { get; set; }
        public bool? NoProof { get; set; }
        public IRunFormatting RunFormatting { get; set; }
    }
}
