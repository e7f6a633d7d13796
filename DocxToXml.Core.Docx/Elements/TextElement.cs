/*
 * Sealed terminal element that passes its text and preserve-space flag unchanged to the
 * TerminalElement constructor.
 */
using System.Diagnostics.CodeAnalysis;
using Serilog;

namespace DocxToXml.Core.Docx.Elements {
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal sealed class TextElement : TerminalElement {
        public TextElement(string text, bool preserveSpace) : base(text, preserveSpace) { }
    }
}
