/*
 * Exception for an input argument that cannot be turned into a list of files; SingleRunApplication
 * throws it when the input resolved to an invalid path or invalid syntax.
 */
using System;
using System.Runtime.Serialization;

namespace DocxToXml.Console.Exceptions
{
    public class UnsupportedInputException : Exception
    {
        public UnsupportedInputException()
        {
        }

        public UnsupportedInputException(string message) : base(message)
        {
        }

        public UnsupportedInputException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected UnsupportedInputException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
