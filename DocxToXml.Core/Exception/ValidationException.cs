/*
 * Exception whose message adds the given member names on a tab-indented line after the text.
 */
using System;

namespace DocxToXml.Core.Exception
{
    public class ValidationException : System.Exception
    {
        public ValidationException(string message, string members)
            : base($"{message}\n\tMembers: {members}.")
        {
        }
    }
}
