/*
 * Fixed values for file matching and for XML output encoding and indentation.
 */
using System.Text;

namespace DocxToXml.Console
{
    public static class ApplicationDefaults
    {
        public const string DefaultSearchPattern = "*.docx";
        public const string DefaultIndentChars = " ";
        public static readonly Encoding DefaultEncoding = Encoding.UTF8;
    }
}
