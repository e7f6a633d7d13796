/*
 * Null object for a style: its reads give empty strings, false, StyleType.Unknown, and null-object
 * formatting and base style instead of null.
 */
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.Entities.NullObjects
{
    [NullObject(typeof(IStyle))]
    public class NullStyle : IStyle
    {
        public string Id => string.Empty;
        
        public string Name => string.Empty;

        public string UiName => string.Empty;

        public bool IsCustom => false;

        public bool IsDefault => false;

        public bool IsUsed => false;

        public string Language => string.Empty;

        public StyleType Type => StyleType.Unknown;

        public string BasedOnStyleId => string.Empty;

        /// <summary>
        /// Each read builds a new NullStyle, so the base-style chain never reaches null and two
        /// reads are different references.
        /// </summary>
        public IStyle BasedOnStyle => new NullStyle();

        public bool? NoProof => false;

        public IRunFormatting RunFormatting => new NullRunFormatting();
    }
}
