/*
 * Transformation that ignores its input and always returns a failed, empty
 * NullTransformationResult.
 */
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.NullObjects
{
    public sealed class NullTransformation : ITransformation
    {
        public ITransformationResult Transform(IDataUnit unit = null)
        {
            return new NullTransformationResult();
        }
    }
}
