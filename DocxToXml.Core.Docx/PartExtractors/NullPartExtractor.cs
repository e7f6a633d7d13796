/*
 * Extractor that ignores its input, even null, and returns a new NullDataUnit on each call.
 */
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.NullObjects;

namespace DocxToXml.Core.Docx.PartExtractors
{
    internal class NullPartExtractor : IPackagePartExtractor
    {
        public IDataUnit Extract(IDataUnit unit)
        {
            return new NullDataUnit();
        }
    }
}
