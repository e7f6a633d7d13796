using DocxToXml.Console.Parameters;

namespace DocxToXml.Console
{
    /// <summary>
    /// Holds every parsed command-line value in read-only properties, set once by the constructor
    /// and read by the application classes.
    /// </summary>
    public class ApplicationParameters : IApplicationParameters
    {
        public IInputParameter InputParameter { get; }
        public IOutputParameter OutputParameter { get; }
        public ITransformationParameter TransformationsParameter { get; }
        public IXsltParameter XsltParameter { get; }
        /// <summary>
        /// Receives the -r option value.
        /// </summary>
        public bool Recursive { get; }
        /// <summary>
        /// Receives -n; when set, an existing output file is left as it is.
        /// </summary>
        public bool NoClobber { get; }
        /// <summary>
        /// Stored as a negative flag; ApplicationBase negates it into the preserve setting of the
        /// docx transformation.
        /// </summary>
        public bool NoPreserve { get; }
        public bool SkipFootnotes { get; }
        public bool SkipComments { get; }
        public bool SkipImages { get; }
        public bool StylesAsAttributes { get; }
        /// <summary>
        /// Also negated before use: true turns indentation of the output XML off.
        /// </summary>
        public bool NoIndent { get; }
        /// <summary>
        /// When true, the converter settings get Parallel set to false.
        /// </summary>
        public bool NoParallel { get; }
        /// <summary>
        /// Selects the watching application in Program instead of a single run.
        /// </summary>
        public bool Watch { get; }

        public ApplicationParameters
        (
            IInputParameter inputParameter,
            IOutputParameter outputParam,
            ITransformationParameter transformationsParameter,
            IXsltParameter xsltParam,
            bool recursive,
            bool noClobber,
            bool noPreserve,
            bool skipFootnotes,
            bool skipComments,
            bool skipImages,
            bool att,
            bool noIndent,
            bool noParallel,
            bool watch
        )
        {
            InputParameter = inputParameter;
            OutputParameter = outputParam;
            TransformationsParameter = transformationsParameter;
            XsltParameter = xsltParam;
            Recursive = recursive;
            NoClobber = noClobber;
            NoPreserve = noPreserve;
            SkipFootnotes = skipFootnotes;
            SkipComments = skipComments;
            SkipImages = skipImages;
            // The att argument, from the --att option, is stored under the longer name
            // StylesAsAttributes.
            StylesAsAttributes = att;
            NoIndent = noIndent;
            NoParallel = noParallel;
            Watch = watch;
        }
    }
}
