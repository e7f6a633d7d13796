using System;
using System.Diagnostics;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Validations;

namespace DocxToXml.Core
{
    /// <summary>
    /// Base for steps, with validation and timing helpers.
    /// </summary>
    public abstract class TransformationBase : ITransformation
    {
        /// <summary>
        /// One stopwatch per instance, so a single instance shared across parallel units measures
        /// overlapping calls together.
        /// </summary>
        private readonly Stopwatch stopwatch = new Stopwatch();

        public abstract ITransformationResult Transform(IDataUnit unit);

        protected void Validate(IValidatableObject validatableObject)
        {
            ObjectValidator.ValidateObject(validatableObject);
        }

        /// <summary>
        /// Starts measuring time value
        /// </summary>
        protected void Start()
        {
            stopwatch.Start();
        }

        /// <summary>
        /// Stops measuring time value and returns that value in <see cref="TimeSpan"/> type
        /// </summary>
        protected TimeSpan Stop()
        {
            // Elapsed keeps growing across Start and Stop pairs because the stopwatch is never
            // reset.
            stopwatch.Stop();

            return stopwatch.Elapsed;
        }
    }
}
