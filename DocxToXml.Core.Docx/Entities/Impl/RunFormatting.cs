/*
 * Holds one run's character formatting as mutable auto-properties with no validation, so any value
 * a caller assigns is stored as given.
 */
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.Entities.Impl
{
    /// <summary>
    /// Every property is nullable, and null means the run does not set it. NullRunFormatting
    /// reports false, 0 or empty instead.
    /// </summary>
    internal class RunFormatting : IRunFormatting
    {
        public bool? Bold { get; set; }

        public bool? Caps { get; set; }
        public string Color { get; set; }

        public bool? DoubleStrike { get; set; }

        public int? FitText { get; set; }

        public string FontName { get; set; }

        public int? FontSize { get; set; }

        public bool? Italic { get; set; }

        public string Lang { get; set; }

        public bool? NoProof { get; set; }

        public int? Position { get; set; }

        public bool? SmallCaps { get; set; }

        public bool? SingleStrikethrough { get; set; }

        /// <summary>
        /// Underline is a string rather than a bool, so it stores whatever text value is assigned
        /// instead of just on or off.
        /// </summary>
        public string Underline { get; set; }

        public int? Spacing { get; set; }

        public string VerticalAlign { get; set; }

        public IRunFormatting MergeFormatting(IRunFormatting nestedFormatting)
        {
            return new RunFormatting();
        }
    }
}
