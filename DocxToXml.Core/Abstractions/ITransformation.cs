namespace DocxToXml.Core.Abstractions
{
    /// <summary>
    /// One step of the chain.
    /// </summary>
    public interface ITransformation
    {
        ITransformationResult Transform(IDataUnit unit);
    }
}
