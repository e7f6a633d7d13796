using System;
using System.Diagnostics;
using System.Threading;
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
        /// One stopwatch per instance and thread, so a single instance shared across parallel units
        /// measures each call on its own.
        /// </summary>
        private readonly ThreadLocal<Stopwatch> stopwatch = new ThreadLocal<Stopwatch>(() => new Stopwatch());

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
            stopwatch.Value.Restart();
        }

        /// <summary>
        /// Stops measuring time value and returns that value in <see cref="TimeSpan"/> type
        /// </summary>
        protected TimeSpan Stop()
        {
            // Start restarts the stopwatch, so Elapsed holds this call alone.
            stopwatch.Value.Stop();

            return stopwatch.Value.Elapsed;
        }
    }
}
