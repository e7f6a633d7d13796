/*
 * Turns validation results into control flow. It returns quietly when Validate yields no results.
 * Otherwise it throws a ValidationException built from the first result only, so later problems
 * stay unreported until that one is resolved.
 */
using System;
using System.Collections.Generic;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Exception;

namespace DocxToXml.Core.Validations
{
    internal static class ObjectValidator
    {
        internal static void ValidateObject(IValidatableObject validatableObject)
        {
            if (validatableObject == null)
                throw new ArgumentNullException(nameof(validatableObject));

            IReadOnlyCollection<IValidationResult> validations = validatableObject.Validate();

            foreach (var result in validations)
            {
                throw new ValidationException(result.Message, string.Join(", ", result.MemberNames));
            }
        }
    }
}
