/*
 * Exposes parsed command-line options as read-only properties: four parameter objects for inputs,
 * outputs and transformations, and ten flags.
 */
using DocxToXml.Console.Parameters;

namespace DocxToXml.Console
{
    /// <summary>
    /// Parsed command-line options; path options carry their own validity state.
    /// </summary>
    public interface IApplicationParameters
    {
        /// <summary>
        /// The InputParameter implementation maps an empty input to the current directory and a
        /// wildcard input to a directory plus mask, recording failures instead of throwing.
        /// </summary>
        IInputParameter InputParameter { get; }
        IOutputParameter OutputParameter { get; }
        ITransformationParameter TransformationsParameter { get; }
        IXsltParameter XsltParameter { get; }
        bool Recursive { get; }
        bool NoClobber { get; }
        bool NoPreserve { get; }
        bool SkipFootnotes { get; }
        bool SkipComments { get; }
        bool SkipImages { get; }
        bool StylesAsAttributes { get; }
        bool NoIndent { get; }
        bool NoParallel { get; }
        bool Watch { get; }
    }
}
