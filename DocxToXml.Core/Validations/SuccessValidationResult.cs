/*
 * Empty, read-only collection that stands for finding no problems. Enumeration yields nothing and
 * Count is always zero, so a loop over it does no work.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Validations
{
    internal sealed class SuccessValidationResult : IReadOnlyCollection<IValidationResult>
    {
        public IEnumerator<IValidationResult> GetEnumerator()
            => Enumerable.Empty<IValidationResult>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
            => GetEnumerator();

        public int Count
            => 0;
    }
}
