using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using DocxToXml.Console;
using DocxToXml.Console.Parameters.Impl;

namespace DocxToXml.Tests
{
    /// <summary>
    /// Builds the parameters the way Main does and runs the program's applications on them.
    /// </summary>
    internal static class TestRun
    {
        public static string Sample(string name) => Path.Combine(AppContext.BaseDirectory, "samples", name);

        public static string NewFolder() => Directory.CreateTempSubdirectory("docxtoxml").FullName;

        public static ApplicationParameters Parameters(string input, string output, string t = "", string xslt = "",
            bool r = false, bool n = false, bool noPreserve = false, bool skipFootnotes = false,
            bool skipComments = false, bool skipImages = false, bool att = false, bool noIndent = false,
            bool watch = false)
            => new ApplicationParameters(new InputParameter(input), new OutputParam(output),
                new TransformationsParameter(t), new XsltParam(xslt), r, n, noPreserve, skipFootnotes,
                skipComments, skipImages, att, noIndent, false, watch);

        public static async Task RunAsync(ApplicationParameters parameters)
        {
            using var cts = new CancellationTokenSource();
            await new SingleRunApplication(parameters, cts).RunAsync();
            cts.Cancel();
        }

        /// <summary>
        /// Converts samples/report.docx with the given options and returns out/report.xml.
        /// </summary>
        public static async Task<XDocument> ConvertReportAsync(string t = "", string xslt = "", bool noPreserve = false,
            bool skipFootnotes = false, bool skipComments = false, bool skipImages = false, bool att = false,
            bool noIndent = false, LoadOptions options = LoadOptions.None)
        {
            var output = NewFolder();
            await RunAsync(Parameters(Sample("report.docx"), output, t, xslt, noPreserve: noPreserve,
                skipFootnotes: skipFootnotes, skipComments: skipComments, skipImages: skipImages, att: att,
                noIndent: noIndent));
            return XDocument.Load(Path.Combine(output, "report.xml"), options);
        }
    }
}
