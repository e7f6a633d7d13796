/*
 * Runs every data unit through the same ordered chain of transformations and collects one result
 * per unit, feeding each step's output unit into the next step. A settings flag picks a parallel
 * or a sequential pass, and both run through Task.Run. For each unit, the durations of the steps
 * are summed, and the first failing step ends that unit's chain.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Exception;
using DocxToXml.Core.NullObjects;

namespace DocxToXml.Core
{
    public class DocxToXmlConverter : IDocxToXml
    {
        public DocxToXmlConverter(IDocxToXmlSettings settings)
        {
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        private IDocxToXmlSettings Settings { get; }

        public async Task<IReadOnlyCollection<ITransformationResult>> Transform(IReadOnlyCollection<IDataUnit> units,
            IReadOnlyCollection<ITransformation> transformations)
        {
            if (units == null) throw new ArgumentNullException(nameof(units));
            if (transformations == null) throw new ArgumentNullException(nameof(transformations));

            // Null arguments are rejected before any work starts; a null entry inside either
            // collection only surfaces once that item is reached.
            return Settings.Parallel
                ? await ParallelTransformAsync(units, transformations)
                : await SequentialTransformAsync(units, transformations);
        }

        private async Task<IReadOnlyCollection<ITransformationResult>> ParallelTransformAsync(
            IReadOnlyCollection<IDataUnit> units, IReadOnlyCollection<ITransformation> transformations)
        {
            // ConcurrentBag accepts adds from many threads, but the returned results don't follow
            // input order. An exception in any unit reaches the caller wrapped in an
            // AggregateException from Parallel.ForEach.
            var results = new ConcurrentBag<ITransformationResult>();

            await Task.Run(() => Parallel.ForEach(units,
                unit => { results.Add(ApplyTransformations(unit, transformations)); }));

            return results;
        }

        private async Task<IReadOnlyCollection<ITransformationResult>> SequentialTransformAsync(
            IReadOnlyCollection<IDataUnit> units, IReadOnlyCollection<ITransformation> transformations)
        {
            // Results here follow input order, one per unit.
            IList<ITransformationResult> results = new List<ITransformationResult>(units.Count);

            await Task.Run(() =>
            {
                foreach (var unit in units)
                {
                    results.Add(ApplyTransformations(unit, transformations));
                }
            });

            return new ReadOnlyCollection<ITransformationResult>(results);
        }

        private ITransformationResult ApplyTransformations(IDataUnit unit,
            IReadOnlyCollection<ITransformation> transformations)
        {
            if (unit == null)
            {
                throw new ArgumentNullException(nameof(unit));
            }

            // Starting value of the chain: with no transformations it is returned as is, which
            // reports Success as false with zero duration.
            ITransformationResult compositeTransformationResult = new NullTransformationResult();
            IDataUnit tempUnit = unit;

            foreach (var transformation in transformations)
            {
                if (transformation == null)
                    throw new TransformationException("There is null reference in the list of transformations.");

                ITransformationResult result = transformation.Transform(tempUnit);

                if (result.Success)
                {
                    tempUnit = result.Result;

                    // Each success replaces the composite with the latest unit and message and
                    // adds its duration; steps of 2 ms then 3 ms give 5 ms.
                    compositeTransformationResult = new TransformationResult(result.Result,
                        compositeTransformationResult.Duration.Add(result.Duration), result.Success, result.Message);
                }
                else
                {
                    // On failure the partial output is dropped in favour of a NullDataUnit, but
                    // elapsed time is kept: 2 ms passed plus a failing 3 ms step reports 5 ms.
                    return new TransformationResult(
                        new NullDataUnit(),
                        compositeTransformationResult.Duration.Add(result.Duration),
                        result.Success, result.Message);
                }
            }

            return compositeTransformationResult;
        }
    }
}
