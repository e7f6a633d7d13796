/*
 * Wraps an identifier and a stream as one unit of input. Every read of Data rewinds the stream to
 * its start, and Validate reports an empty identifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Validations;

namespace DocxToXml.Core
{
    public class DataUnit : IDataUnit
    {
        private readonly Stream data;

        /// <summary>
        /// Both arguments are rejected when null, so Id can later be empty but never null.
        /// </summary>
        public DataUnit(string id, Stream data)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            this.data = data ?? throw new ArgumentNullException(nameof(data));
        }

        /// <summary>
        /// Every read rewinds the same stream, so a caller that reads it twice sees the full
        /// content each time.
        /// </summary>
        public Stream Data
        {
            get
            {
                ResetStreamPosition();
                return data;
            }
        }

        public string Id { get; }

        public IReadOnlyCollection<IValidationResult> Validate()
        {
            var results = new List<IValidationResult>();

            if (string.IsNullOrEmpty(Id))
            {
                results.Add(ValidationResult.Factory.Create("Member Id with transformation units identifier is null reference or empty string.", new[] {nameof(Id)}));
            }

            // An empty result list is swapped for the shared success value; both have a count of
            // zero.
            return results.Any()
                ? results
                : ValidationResult.Success;
        }

        private void ResetStreamPosition()
        {
            try
            {
                data.Position = 0;
            }
            catch (ObjectDisposedException)
            {
                Console.WriteLine("Cannot reset DataUnit stream position. The stream has been disposed." + " DataUnit id=" + Id);
                throw;
            }
        }
    }
}
