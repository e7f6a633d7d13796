/*
 * End-to-end tests of the console application. Each test builds parameters through TestRun, runs
 * the application on copies of the sample report, and checks the files, console text or log output
 * it produces. The tests cover no-clobber output, style attributes, hyperlink targets, input
 * files, folders and masks, parameter errors, skip flags, XSLT, indentation, xml:space and folder
 * watching. A private log sink collects warnings so the no-clobber case can see what was reported.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using DocxToXml.Console;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Xunit;

namespace DocxToXml.Tests
{
    public class ApplicationTests
    {
        /// <summary>
        /// Keeps the rendered text of warning events only; other levels are dropped. The
        /// ConcurrentQueue takes entries from log calls on several threads.
        /// </summary>
        private sealed class Sink : ILogEventSink
        {
            public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();

            public void Emit(LogEvent logEvent)
            {
                if (logEvent.Level == LogEventLevel.Warning)
                    Messages.Enqueue(logEvent.RenderMessage());
            }
        }

        [Fact]
        public async Task NoClobberLeavesAnExistingOutputAsItIs()
        {
            var sink = new Sink();
            // Sets the static global logger, so the application's warnings during this test reach
            // the sink.
            Log.Logger = new LoggerConfiguration().WriteTo.Sink(sink).CreateLogger();
            var output = TestRun.NewFolder();
            var outputFile = Path.Combine(output, "report.xml");
            // Marker text written beforehand lets the test tell whether the run overwrote the
            // file.
            File.WriteAllText(outputFile, "first");

            // With n set, the existing output must stay untouched, and a warning must name its
            // path.
            await TestRun.RunAsync(TestRun.Parameters(TestRun.Sample("report.docx"), output, n: true));

            Assert.Equal("first", File.ReadAllText(outputFile));
            Assert.Contains(sink.Messages, m => m.Contains(outputFile));

            // The same run without n replaces the marker with converted XML whose root is
            // document.
            await TestRun.RunAsync(TestRun.Parameters(TestRun.Sample("report.docx"), output));

            Assert.Equal("document", XDocument.Load(outputFile).Root.Name.LocalName);
        }

        [Fact]
        public async Task AttGivesStyleNameAndTypeAttributes()
        {
            // With att set, elements carry their style's name and type; the heading paragraph
            // holds a single run in a character style.
            var heading = (await TestRun.ConvertReportAsync(att: true)).Root.Element("Nadpis_1");

            Assert.Equal("Nadpis 1", (string)heading.Attribute("styleName"));
            Assert.Equal("Paragraph", (string)heading.Attribute("styleType"));
            Assert.Equal("Character", (string)heading.Elements().Single().Attribute("styleType"));
        }

        [Theory]
        [InlineData("rules.xml", "para", "span")]
        [InlineData("", "Normální", "Standardní_písmo_odstavce")]
        public async Task HyperlinkTargetGoesOnTheRunsInsideTheLink(string rules, string paragraphName, string runName)
        {
            // An empty rules value passes an empty t, so the default rules name elements after
            // styles (Normální and the run style). Otherwise the sample rules file maps paragraphs
            // to para and runs to span.
            var paragraph = (await TestRun.ConvertReportAsync(t: rules == "" ? "" : TestRun.Sample(rules))).Root
                .Elements(paragraphName).Single(p => p.Value.StartsWith("See "));

            // The link text is the middle run, and only that run carries the target; the runs
            // before and after it have none.
            Assert.Equal(new[] { null, "https://example.org/page", null },
                paragraph.Elements(runName).Select(run => (string)run.Attribute("target")));
            Assert.Equal("the site", paragraph.Elements(runName).ElementAt(1).Value);
        }

        /// <summary>
        /// Cases: one named file; an empty input, which makes the path the folder itself and does
        /// not recurse; and a mask with r, which also reaches the subfolder.
        /// </summary>
        [Theory]
        [InlineData("a.docx", false, new[] { "a.xml" })]
        [InlineData("", false, new[] { "a.xml" })]
        [InlineData("*.docx", true, new[] { "a.xml", "b.xml" })]
        public async Task InputTakesAFileAFolderOrAMaskAndLeavesTempFilesOut(string input, bool r, string[] outputs)
        {
            var folder = TestRun.NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            // Four copies of one report: a top-level file, a ~$ temporary file, a nested docx and
            // a txt. Only a.docx, plus sub/b.docx when recursing, may produce output.
            foreach (var name in new[] { "a.docx", "~$x.docx", "sub/b.docx", "sub/c.txt" })
                File.Copy(TestRun.Sample("report.docx"), Path.Combine(folder, name));
            var output = TestRun.NewFolder();

            await TestRun.RunAsync(TestRun.Parameters(Path.Combine(folder, input), output, r: r));

            // Output names are the input names with .xml, written flat into the output folder, so
            // sub/b.docx becomes b.xml and neither ~$x.docx nor c.txt appears.
            Assert.Equal(outputs, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(f => f));
        }

        [Fact]
        public async Task InvalidParametersEachPrintTheirMessage()
        {
            // A path under a fresh folder that does not exist, used for input, rules and XSLT.
            var missing = Path.Combine(TestRun.NewFolder(), "missing");
            var writer = new StringWriter();
            var console = System.Console.Out;
            // Console output is redirected to capture the messages; the finally block restores it
            // even if a run throws.
            System.Console.SetOut(writer);
            try
            {
                // The input is missing, the output sits under an existing file, and the rules and
                // XSLT files do not exist, so this one run prints four path messages.
                await new InvalidParametersApplication(TestRun.Parameters(missing, Path.Combine(TestRun.Sample("rules.xml"), "out"),
                    missing + ".xml", missing + ".xsl")).RunAsync();
                // A wildcard in a folder segment rather than in the file name gives the syntax
                // message.
                await new InvalidParametersApplication(TestRun.Parameters(Path.Combine(missing + "*", "x.docx"), "")).RunAsync();
            }
            finally
            {
                System.Console.SetOut(console);
            }

            var text = writer.ToString();
            Assert.Contains("The input (-i) parameter is invalid path.", text);
            Assert.Contains("The input (-i) parameter has invalid syntax.", text);
            Assert.Contains("The output (-o) parameter in invalid path.", text);
            Assert.Contains("The transformation (-t) parameter in invalid path.", text);
            Assert.Contains("The XSLT (--xslt) parameter in invalid path.", text);
        }

        /// <summary>
        /// Each case turns on one skip flag and names the element the sample rules file writes for
        /// it: fn for footnotes, note for comments, img for images.
        /// </summary>
        [Theory]
        [InlineData(true, false, false, "fn")]
        [InlineData(false, true, false, "note")]
        [InlineData(false, false, true, "img")]
        public async Task SkipOptionsRemoveTheirElements(bool skipFootnotes, bool skipComments, bool skipImages, string element)
        {
            var rules = TestRun.Sample("rules.xml");
            // First proves the element does appear, so the empty check below shows the flag
            // removed it rather than that it never existed.
            Assert.NotEmpty((await TestRun.ConvertReportAsync(t: rules)).Descendants(element));

            var document = await TestRun.ConvertReportAsync(t: rules, skipFootnotes: skipFootnotes,
                skipComments: skipComments, skipImages: skipImages);

            Assert.Empty(document.Descendants(element));
        }

        [Fact]
        public async Task XsltRunsOverTheConvertedXml()
        {
            // The sample stylesheet turns the whole converted document into a summary. It counts
            // 10 paragraphs, and the heading reads Yearly Report because the rules file rewrites
            // that text.
            var summary = (await TestRun.ConvertReportAsync(t: TestRun.Sample("rules.xml"), xslt: TestRun.Sample("summary.xsl"))).Root;

            Assert.Equal("summary", summary.Name.LocalName);
            Assert.Equal("10", (string)summary.Attribute("paragraphs"));
            Assert.Equal("Yearly Report", summary.Element("heading").Value.Trim());
        }

        [Fact]
        public async Task NoIndentWritesNoWhiteSpaceBetweenElements()
        {
            // PreserveWhitespace keeps indentation text nodes on load, so the root's first node is
            // text when output is indented and an element with noIndent.
            Assert.IsType<XText>((await TestRun.ConvertReportAsync(options: LoadOptions.PreserveWhitespace)).Root.FirstNode);
            Assert.IsType<XElement>((await TestRun.ConvertReportAsync(noIndent: true, options: LoadOptions.PreserveWhitespace)).Root.FirstNode);
        }

        [Fact]
        public async Task NoPreserveLeavesXmlSpaceOut()
        {
            // xml:space belongs to the reserved XML namespace, so it must be named through
            // XNamespace.Xml.
            XName space = XNamespace.Xml + "space";
            // By default some elements carry xml:space; with noPreserve, none may.
            Assert.NotEmpty((await TestRun.ConvertReportAsync()).Descendants().Attributes(space));

            Assert.Empty((await TestRun.ConvertReportAsync(noPreserve: true)).Descendants().Attributes(space));
        }

        [Fact]
        public async Task WatchConvertsADocxCopiedIntoTheFolder()
        {
            var folder = TestRun.NewFolder();
            var output = TestRun.NewFolder();
            using var cts = new CancellationTokenSource();
            // In watch mode RunAsync starts watching and returns, so the file can be copied in
            // afterwards; the token source stops the watcher.
            var application = new WatchingApplication(TestRun.Parameters(folder, output, watch: true), cts);
            await application.RunAsync();

            File.Copy(TestRun.Sample("report.docx"), Path.Combine(folder, "new.docx"));

            XDocument document = null;
            var stopwatch = Stopwatch.StartNew();
            // Polls every 200 ms for up to 30 seconds. IO and XML errors mean the output is
            // missing or still being written, so the loop retries.
            while (document == null && stopwatch.Elapsed < TimeSpan.FromSeconds(30))
            {
                await Task.Delay(200);
                try
                {
                    document = XDocument.Load(Path.Combine(output, "new.xml"));
                }
                catch (Exception e) when (e is IOException || e is System.Xml.XmlException)
                {
                }
            }
            // Cancels, then waits for the application to finish before asserting, so no watcher
            // outlives the test.
            cts.Cancel();
            application.AwaitCompletion();

            // After a timeout, document is still null; the null-conditional turns that into a
            // failed equality rather than a NullReferenceException.
            Assert.Equal("document", document?.Root.Name.LocalName);
        }
    }
}
