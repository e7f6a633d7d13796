/*
 * Resolves the raw input argument once, in the constructor, into one outcome. Blank text gives the
 * current directory. Text containing * or ? gives a directory plus a file mask. A path to an
 * existing directory or file gives that directory or file, and anything else is an invalid path or
 * invalid syntax. Each outcome is written through a private setter that assigns Input, Type and
 * Mask together, so Input is null exactly when Type is invalid and Mask is non-empty only for
 * DirectoryWithMask.
 */
using System.IO;
using System.Linq;

namespace DocxToXml.Console.Parameters.Impl
{
    public class InputParameter : IValidatableParameter, IInputParameter
    {
        public InputParameter(string input)
        {
            // Source keeps the untrimmed text, null included, and it is what error messages later
            // show.
            Source = input;
            Mask = string.Empty;

            input = input?.Trim();
            if (string.IsNullOrWhiteSpace(input))
            {
                string currentDirectory = Directory.GetCurrentDirectory();
                SetDirectory(new DirectoryInfo(currentDirectory));
                return;
            }

            // support input syntax Input/*.docx
            if (HasWildcard(input))
            {
                string[] path = input.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                // A bare mask such as "*.docx" has no directory part and means the current directory.
                string directory = Path.GetDirectoryName(input);
                var maybeInputDirectory = new DirectoryInfo(string.IsNullOrEmpty(directory) ? Directory.GetCurrentDirectory() : directory);
                if (HasWildcard(maybeInputDirectory.FullName))
                {
                    SetInvalidSyntax();
                    return;
                }

                if (maybeInputDirectory.Exists)
                {
                    SetDirectoryWithMask(maybeInputDirectory, path.Last());
                    return;
                }

                SetInvalidPath();
                return;
            }

            // Either check may pass, so the attributes below decide between directory and file.
            if (File.Exists(input) || Directory.Exists(input))
            {
                // Check if it's a directory
                FileAttributes attrs = File.GetAttributes(input);
                if (attrs.HasFlag(FileAttributes.Directory))
                {
                    SetDirectory(new DirectoryInfo(input));
                    return;
                }

                // Well, then it have to be file
                SetFile(new FileInfo(input));
                return;
            }

            SetInvalidPath();
        }

        public string Source { get; }

        public FileSystemInfo Input { get; private set; }

        public InputType Type { get; private set; }

        public string Mask { get; private set; }

        /// <summary>
        /// InvalidPath and InvalidSyntax are the only outcomes that fail.
        /// </summary>
        public bool IsValid()
        {
            return Type == InputType.Directory || Type == InputType.DirectoryWithMask || Type == InputType.File;
        }

        private static bool HasWildcard(string s)
        {
            return s.Contains('*') || s.Contains('?');
        }

        private void SetDirectory(FileSystemInfo inputDirectory)
        {
            Input = inputDirectory;
            Type = InputType.Directory;
            Mask = string.Empty;
        }

        private void SetFile(FileSystemInfo file)
        {
            Input = file;
            Type = InputType.File;
            Mask = string.Empty;
        }

        private void SetInvalidPath()
        {
            Input = null;
            Type = InputType.InvalidPath;
            Mask = string.Empty;
        }

        private void SetInvalidSyntax()
        {
            Input = null;
            Type = InputType.InvalidSyntax;
            Mask = string.Empty;
        }

        private void SetDirectoryWithMask(FileSystemInfo inputDirectory, string mask)
        {
            Input = inputDirectory;
            Type = InputType.DirectoryWithMask;
            Mask = mask;
        }
    }
}
