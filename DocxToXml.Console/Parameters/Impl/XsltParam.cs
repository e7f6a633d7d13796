/*
 * Resolves the optional XSLT stylesheet argument. Blank text is NonSpecified, an existing file
 * becomes Xslt, and anything else is InvalidPath with Xslt null. IsValid accepts both File and
 * NonSpecified.
 */
using System.IO;

namespace DocxToXml.Console.Parameters.Impl
{
    public class XsltParam : IValidatableParameter, IXsltParameter
    {
        public XsltParam(string xslt)
        {
            Source = xslt;
            xslt = xslt?.Trim();
            if (string.IsNullOrWhiteSpace(xslt))
            {
                SetNotSpecified();
                return;
            }

            // A relative path is resolved against the current directory, and a directory path
            // fails the Exists check.
            var xsltFile = new FileInfo(xslt);
            if (xsltFile.Exists)
            {
                SetFile(xsltFile);
                return;
            }

            SetInvalidPath();
        }

        public string Source { get; }

        public FileInfo Xslt { get; private set; }

        public XsltType Type { get; private set; }

        public bool IsValid()
        {
            return (Type == XsltType.File) || Type == XsltType.NonSpecified;
        }

        private void SetNotSpecified()
        {
            Xslt = null;
            Type = XsltType.NonSpecified;
        }

        private void SetInvalidPath()
        {
            Xslt = null;
            Type = XsltType.InvalidPath;
        }

        private void SetFile(FileInfo xsltFile)
        {
            Xslt = xsltFile;
            Type = XsltType.File;
        }
    }
}
