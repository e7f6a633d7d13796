/*
 * Test helper that builds ApplicationParameters the way the command line does, runs one conversion
 * and reads back the result. ConvertReportAsync chains NewFolder, Parameters and RunAsync, then
 * loads report.xml from the new output folder. ReportWith makes edited copies of the report sample
 * by rewriting zip entries. Each call uses its own new temp folder, so tests never share output
 * files.
 */
using System;
using System.IO;
using System.IO.Compression;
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
        /// <summary>
        /// Resolved against the test binaries' folder, so samples must be copied beside the build
        /// output.
        /// </summary>
        public static string Sample(string name) => Path.Combine(AppContext.BaseDirectory, "samples", name);

        public static string NewFolder() => Directory.CreateTempSubdirectory("docxtoxml").FullName;

        /// <summary>
        /// Arguments are passed positionally, so their order must match the ApplicationParameters
        /// constructor; the thirteenth is always false here.
        /// </summary>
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
            // Cancels only after RunAsync has finished, so the run itself never sees a cancelled
            // token.
            cts.Cancel();
        }

        /// <summary>
        /// Copies samples/report.docx into a new folder, replacing a text in each given part.
        /// </summary>
        public static string ReportWith(params (string part, string what, string with)[] changes)
        {
            var file = Path.Combine(NewFolder(), "report.docx");
            File.Copy(Sample("report.docx"), file);
            using var zip = ZipFile.Open(file, ZipArchiveMode.Update);
            foreach (var (part, what, with) in changes)
            {
                // GetEntry returns null for a missing part, so a wrong name fails at entry.Open.
                var entry = zip.GetEntry(part);
                string text;
                using (var reader = new StreamReader(entry.Open()))
                    text = reader.ReadToEnd();
                // Deleting and recreating the entry avoids leftover trailing bytes when the new
                // text is shorter than the old.
                entry.Delete();
                using var writer = new StreamWriter(zip.CreateEntry(part).Open());
                // Every occurrence is replaced; if the text is absent, the part is rewritten
                // unchanged.
                writer.Write(text.Replace(what, with));
            }
            return file;
        }

        /// <summary>
        /// Converts samples/report.docx, or the given input, with the given options and returns
        /// out/report.xml.
        /// </summary>
        public static async Task<XDocument> ConvertReportAsync(string t = "", string xslt = "", bool noPreserve = false,
            bool skipFootnotes = false, bool skipComments = false, bool skipImages = false, bool att = false,
            bool noIndent = false, LoadOptions options = LoadOptions.None, string input = null)
        {
            var output = NewFolder();
            await RunAsync(Parameters(input ?? Sample("report.docx"), output, t, xslt, noPreserve: noPreserve,
                skipFootnotes: skipFootnotes, skipComments: skipComments, skipImages: skipImages, att: att,
                noIndent: noIndent));
            // Reads report.xml, the name the default input produces.
            return XDocument.Load(Path.Combine(output, "report.xml"), options);
        }
    }
}
