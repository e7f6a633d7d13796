using System.IO;

namespace DocxToXml.Core.Abstractions
{
    /// <summary>
    /// One named piece of data passed from step to step.
    /// </summary>
    public interface IDataUnit : IValidatableObject
    {
        string Id { get; }

        Stream Data { get; }
    }
}
