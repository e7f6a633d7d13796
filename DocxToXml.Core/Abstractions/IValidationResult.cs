/*
 * Describes one validation problem: its message and the member names it concerns.
 */
using System.Collections.Generic;

namespace DocxToXml.Core.Abstractions
{
    public interface IValidationResult
    {
        string Message { get; }

        IReadOnlyCollection<string> MemberNames { get; }
    }
}
