/*
 * Fixed failed result with zero duration; Result builds a new empty NullDataUnit on each read.
 */
using System;
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.NullObjects
{
    public sealed class NullTransformationResult : ITransformationResult
    {
        public bool Success => false;

        public IDataUnit Result => new NullDataUnit();

        public TimeSpan Duration => TimeSpan.Zero;

        public string Message => "NullTransformationResult";
    }
}
