/*
 * Immutable record of one transformation outcome. The constructor replaces a null unit with a
 * NullDataUnit and a null message with an empty string, so readers never see null for either of
 * them.
 */
using System;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.NullObjects;

namespace DocxToXml.Core
{
    public class TransformationResult : ITransformationResult
    {
        public TransformationResult(IDataUnit resultData, TimeSpan duration, bool success, string message)
        {
            Result = resultData ?? new NullDataUnit();
            Duration = duration;
            Success = success;
            Message = message ?? string.Empty;
        }

        public IDataUnit Result { get; }

        public TimeSpan Duration { get; }

        public bool Success { get; }

        public string Message { get; }
    }
}
