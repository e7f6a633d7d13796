/*
 * Reader that ignores all its arguments and returns a new empty endnote array on every call.
 */
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.Entities;

namespace DocxToXml.Core.Docx.PartReaders
{
    internal sealed class EndnotesPartReader : IPartReader<IEndnote>
    {
        public IEndnote[] ReadPartStream(IDataUnit partStream, IDocxTransformationSettings docxTransformationSettings, INodeStrategyManager nodeStrategyManager)
        {
            return new IEndnote[] { };
        }
    }
}
