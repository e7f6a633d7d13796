/*
 * Generic reader that ignores its unit, settings and strategy manager and returns a new empty
 * array of T on each call.
 */
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.PartReaders
{
    /// <summary>
    /// Null Object
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal sealed class NullPartReader<T> : IPartReader<T>
    {
        public T[] ReadPartStream(IDataUnit unit, IDocxTransformationSettings settings, INodeStrategyManager nodeStrategyManager)
        {
            return new T[] { };
        }
    }
}
