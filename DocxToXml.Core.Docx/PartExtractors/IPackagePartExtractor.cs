/*
 * Takes a data unit and returns a data unit extracted from it.
 */
namespace DocxToXml.Core.Docx.PartExtractors
{
    using Abstractions;

    public interface IPackagePartExtractor
    {
        IDataUnit Extract(IDataUnit unit);
    }
}
