/*
 * Applies each replacement in array order to the result of the previous one, so with "a" to "b"
 * followed by "b" to "c", an "a" ends up as "c".
 */
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx.Extensions
{
    internal static class StringExtensions
    {
        public static string ApplyReplacements(this string s,
            IReplacement[] replacements)
        {
            foreach (var replacement in replacements)
            {
                s = s.Replace(replacement.What, replacement.With);
            }

            return s;
        }
    }
}
