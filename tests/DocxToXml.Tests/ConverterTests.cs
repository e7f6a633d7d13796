/*
 * Tests how DocxToXmlConverter chains transformation steps over data units, and how
 * TransformationBase times each call, using small in-memory steps. Each unit wraps UTF-8 text in a
 * MemoryStream. Each step reads that text and returns a new unit, so the tests can see exactly
 * what every step got.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DocxToXml.Core;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.NullObjects;
using Xunit;

namespace DocxToXml.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// Each unit gets a fresh stream at position 0, so Text reads its whole text once.
        /// </summary>
        private static IDataUnit Unit(string id, string text) => new DataUnit(id, new MemoryStream(Encoding.UTF8.GetBytes(text)));

        /// <summary>
        /// Reads from the stream's current position; a second read of the same unit would give an
        /// empty string.
        /// </summary>
        private static string Text(IDataUnit unit) => new StreamReader(unit.Data).ReadToEnd();

        /// <summary>
        /// Appends its suffix to the text of the unit it gets.
        /// </summary>
        private sealed class AppendStep : ITransformation
        {
            private readonly string suffix;

            public AppendStep(string suffix) => this.suffix = suffix;

            /// <summary>
            /// Counts calls, so a test can prove that a later step never ran.
            /// </summary>
            public int Calls { get; private set; }

            public ITransformationResult Transform(IDataUnit unit)
            {
                Calls++;
                // Every call reports 2 ms, so a chain of steps gives a fixed total to assert on.
                return new TransformationResult(Unit(unit.Id, Text(unit) + suffix), TimeSpan.FromMilliseconds(2), true, suffix);
            }
        }

        [Fact]
        public async Task EachStepGetsThePreviousStepsOutput()
        {
            // x passes through a, then b, giving xab; the durations add up: 2 ms + 2 ms = 4 ms.
            var results = await new DocxToXmlConverter(DocxToXmlSettings.Default)
                .Transform(new[] { Unit("u", "x") }, new ITransformation[] { new AppendStep("a"), new AppendStep("b") });

            var result = results.Single();
            Assert.True(result.Success);
            Assert.Equal("xab", Text(result.Result));
            Assert.Equal(TimeSpan.FromMilliseconds(4), result.Duration);
        }

        /// <summary>
        /// Times a call that waits for the given time.
        /// </summary>
        private sealed class WaitStep : TransformationBase
        {
            public int Milliseconds { get; set; }

            public override ITransformationResult Transform(IDataUnit unit)
            {
                // Start and Stop bracket the work, and Stop's value becomes the result's duration.
                Start();
                System.Threading.Thread.Sleep(Milliseconds);
                return new TransformationResult(unit, Stop(), true, string.Empty);
            }
        }

        [Fact]
        public void EachCallOfAStepIsTimedOnItsOwn()
        {
            // The first call takes 200 ms. If timing carried over between calls, the second call,
            // with no wait, would also report at least 200 ms.
            var step = new WaitStep { Milliseconds = 200 };
            step.Transform(Unit("u", "x"));
            step.Milliseconds = 0;

            Assert.True(step.Transform(Unit("u", "x")).Duration < TimeSpan.FromMilliseconds(200));
        }

        [Fact]
        public async Task FirstFailingStepStopsTheChain()
        {
            var after = new AppendStep("b");
            // NullTransformation returns a failed result. The converter reports that result's
            // message and never calls the third step.
            var results = await new DocxToXmlConverter(DocxToXmlSettings.Default)
                .Transform(new[] { Unit("u", "x") }, new ITransformation[] { new AppendStep("a"), new NullTransformation(), after });

            Assert.False(results.Single().Success);
            Assert.Equal("NullTransformationResult", results.Single().Message);
            Assert.Equal(0, after.Calls);
        }

        [Fact]
        public async Task SequentialModeKeepsTheInputOrder()
        {
            // Twenty units in sequential mode must come back in input order; each id names its
            // unit.
            var ids = Enumerable.Range(1, 20).Select(i => i.ToString()).ToArray();
            var results = await new DocxToXmlConverter(new DocxToXmlSettings { Parallel = false })
                .Transform(ids.Select(id => Unit(id, id)).ToArray(), new ITransformation[] { new AppendStep("a") });

            Assert.Equal(ids, results.Select(r => r.Result.Id));
        }
    }
}
