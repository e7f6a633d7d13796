/*
 * Resolves the output argument in the constructor to a directory, creating it on disk when it does
 * not exist yet, so building this parameter can change the file system. Blank text means the
 * current directory. Any failure to create the directory ends as InvalidPath with a null Output.
 */
using System;
using System.IO;

namespace DocxToXml.Console.Parameters.Impl
{
    public class OutputParam : IValidatableParameter, IOutputParameter
    {
        public OutputParam(string output)
        {
            Source = output;
            output = output?.Trim();
            if (string.IsNullOrWhiteSpace(output))
            {
                string currentDirectory = Directory.GetCurrentDirectory();
                SetDirectory(new DirectoryInfo(currentDirectory));
                return;
            }

            var outputDirectory = new DirectoryInfo(output);
            if (outputDirectory.Exists)
            {
                SetDirectory(outputDirectory);
                return;
            }

            // DirectoryInfo.Create also creates missing parent directories, so a nested path works
            // even when none of its parents exist.
            if (CreateDirectory(outputDirectory))
            {
                SetDirectory(outputDirectory);
                return;
            }

            SetInvalidPath();
        }

        /// <summary>
        /// Returns true when the directory already exists or was created. Every exception from
        /// Create is swallowed and reported as false, leaving the caller to mark the path invalid.
        /// </summary>
        private bool CreateDirectory(DirectoryInfo directoryInfo)
        {
            var isCreated = false;
            if (directoryInfo.Exists)
            {
                return true;
            }

            if (!directoryInfo.Exists)
            {
                try
                {
                    directoryInfo.Create();
                    isCreated = true;
                }
                catch (Exception)
                {
                    isCreated = false;
                }
            }

            return isCreated;
        }

        public string Source { get; }

        public DirectoryInfo Output { get; private set; }

        public OutputType Type { get; private set; }

        public bool IsValid()
        {
            return Type == OutputType.Directory;
        }

        private void SetInvalidPath()
        {
            Output = null;
            Type = OutputType.InvalidPath;
        }

        private void SetDirectory(DirectoryInfo outputDirectory)
        {
            Output = outputDirectory;
            Type = OutputType.Directory;
        }
    }
}
