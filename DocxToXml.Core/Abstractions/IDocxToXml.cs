using System.Collections.Generic;
using System.Threading.Tasks;

namespace DocxToXml.Core.Abstractions
{
    /// <summary>
    /// Runs each unit through the chain of transformations and returns one result per unit.
    /// </summary>
    public interface IDocxToXml
    {
        Task<IReadOnlyCollection<ITransformationResult>> Transform(IReadOnlyCollection<IDataUnit> units,
            IReadOnlyCollection<ITransformation> transformations);
    }
}
