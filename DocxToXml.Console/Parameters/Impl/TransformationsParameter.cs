/*
 * Resolves the optional transformation-rules argument in the constructor. Blank text means no
 * rules were given, an existing file is kept as TransformationRules, and anything else is
 * InvalidPath with a null file. Only InvalidPath fails IsValid, so leaving the option out is
 * accepted.
 */
using System.IO;

namespace DocxToXml.Console.Parameters.Impl
{
    public class TransformationsParameter : IValidatableParameter, ITransformationParameter
    {
        public TransformationsParameter(string transformations)
        {
            // Source keeps the raw text, null included, from before trimming.
            Source = transformations;
            transformations = transformations?.Trim();
            if (string.IsNullOrWhiteSpace(transformations))
            {
                SetNotSpecified();
                return;
            }

            // A path that names a directory reports Exists as false here, so it becomes
            // InvalidPath.
            var transformationRulesFile = new FileInfo(transformations);
            if (transformationRulesFile.Exists)
            {
                SetFile(transformationRulesFile);
                return;
            }

            SetInvalidPath();
        }

        public string Source { get; }

        public FileInfo TransformationRules { get; private set; }

        public TransformationRulesType Type { get; private set; }

        public bool IsValid()
        {
            return (Type == TransformationRulesType.File) || Type == TransformationRulesType.NonSpecified;
        }

        private void SetNotSpecified()
        {
            TransformationRules = null;
            Type = TransformationRulesType.NonSpecified;
        }

        private void SetInvalidPath()
        {
            TransformationRules = null;
            Type = TransformationRulesType.InvalidPath;
        }

        private void SetFile(FileInfo transformationRules)
        {
            TransformationRules = transformationRules;
            Type = TransformationRulesType.File;
        }
    }
}
