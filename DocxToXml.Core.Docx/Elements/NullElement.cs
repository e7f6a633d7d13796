/*
 * Non-terminal element named "null", with no prefix or namespace.
 */
namespace DocxToXml.Core.Docx.Elements
{
    public class NullElement : NonTerminalElement
    {
        public NullElement()
            : base(string.Empty, "null", string.Empty)
        {
        }
    }
}
