namespace DocxToXml.Core.Docx.PartReaders
{
    using Abstractions;

    /// <summary>
    /// Interface for all document part readers.
    /// </summary>
    internal interface IPartReader<out T>
    {
        /// <summary>
        /// Covariant in T, and returns an array per unit.
        /// </summary>
        T[] ReadPartStream(
            IDataUnit unit,
            IDocxTransformationSettings settings,
            INodeStrategyManager nodeStrategyManager);
    }
}
