/*
 * Reports one transformation's output unit, elapsed time, success flag and message.
 */
using System;

namespace DocxToXml.Core.Abstractions
{
    public interface ITransformationResult
    {
        IDataUnit Result { get; }

        TimeSpan Duration { get; }

        bool Success { get; }

        string Message { get; }
    }
}
