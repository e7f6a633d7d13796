/*
 * Parsed transformation-rules argument: raw text, the rules file when it exists, and how
 * resolution ended.
 */
using System.IO;
using DocxToXml.Console.Parameters.Impl;

namespace DocxToXml.Console.Parameters
{
    public interface ITransformationParameter : IValidatableParameter
    {
        string Source { get; }

        FileInfo TransformationRules { get; }

        TransformationRulesType Type { get; }
    }
}
