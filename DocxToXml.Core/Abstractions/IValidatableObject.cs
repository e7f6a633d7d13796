using System.Collections.Generic;

namespace DocxToXml.Core.Abstractions
{
    /// <summary>
    /// An empty collection means the object is valid.
    /// </summary>
    public interface IValidatableObject
    {
        IReadOnlyCollection<IValidationResult> Validate();
    }
}
