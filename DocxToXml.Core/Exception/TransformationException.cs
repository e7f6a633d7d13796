/*
 * Raised when the list of transformations holds a null entry.
 */
using System;

namespace DocxToXml.Core.Exception
{
    public class TransformationException : System.Exception
    {
        public TransformationException(string message)
            : base(message)
        {
        }
    }
}
