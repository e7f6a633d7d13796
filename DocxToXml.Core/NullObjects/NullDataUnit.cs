/*
 * Empty data unit used where there is no real output: an empty Id, a Stream.Null body, and
 * validation that always passes.
 */
using System.Collections.Generic;
using System.IO;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Validations;

namespace DocxToXml.Core.NullObjects
{
    public sealed class NullDataUnit : IDataUnit
    {
        public string Id { get; } = string.Empty;

        public Stream Data => Stream.Null;

        public IReadOnlyCollection<IValidationResult> Validate() => ValidationResult.Success;
    }
}
