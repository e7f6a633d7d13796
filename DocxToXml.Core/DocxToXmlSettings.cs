/*
 * Holds the flag that picks parallel or sequential conversion; Default gives a new sequential
 * instance on each read.
 */
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core
{
    public class DocxToXmlSettings : IDocxToXmlSettings
    {
        public bool Parallel { get; set; }

        public static IDocxToXmlSettings Default
            => new DocxToXmlSettings
            {
                Parallel = false,
            };
    }
}
