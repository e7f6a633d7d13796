/*
 * Parsed XSLT argument: raw text, the stylesheet file if found, and its outcome.
 */
using System.IO;
using DocxToXml.Console.Parameters.Impl;

namespace DocxToXml.Console.Parameters
{
    public interface IXsltParameter : IValidatableParameter
    {
        string Source { get; }

        FileInfo Xslt { get; }

        XsltType Type { get; }
    }
}
