/*
 * Parsed output argument: raw text, resolved directory, and whether resolution succeeded.
 */
using System.IO;
using DocxToXml.Console.Parameters.Impl;

namespace DocxToXml.Console.Parameters
{
    public interface IOutputParameter : IValidatableParameter
    {
        string Source { get; }

        DirectoryInfo Output { get; }

        OutputType Type { get; }
    }
}
