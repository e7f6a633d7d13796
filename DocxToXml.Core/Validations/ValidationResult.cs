/*
 * Carries one validation problem as a message plus the names of the members it concerns. The
 * private constructor means instances come only from the nested Factory.
 */
using System.Collections.Generic;
using System.Linq;
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Validations
{
    public class ValidationResult : IValidationResult
    {
        private ValidationResult(string message, IEnumerable<string> memberNames = default)
        {
            Message = message ?? "<ValidationResult:No message provided>";
            // ToArray copies the names, so later changes to the passed sequence don't affect this
            // result; null becomes an empty array.
            MemberNames = memberNames?.ToArray() ?? new string[] { };
        }

        public static IReadOnlyCollection<IValidationResult> Success
            => new SuccessValidationResult();

        public string Message { get; }

        public IReadOnlyCollection<string> MemberNames { get; }

        public static class Factory
        {
            public static IValidationResult Create(string errorMessage, IEnumerable<string> memberNames = default)
                => new ValidationResult(errorMessage, memberNames);
        }
    }
}
