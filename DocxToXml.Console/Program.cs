/*
 * Entry point that binds command-line options to Main's parameters through DragonFruit, configures
 * console logging, wraps the raw strings in parameter objects and picks an application to run. The
 * chosen application runs to completion, then the program waits for Enter and cancels the shared
 * token, which stops the background queue consumer.
 */
using System.CommandLine;
using System.CommandLine.DragonFruit;
using System.Threading;
using DocxToXml.Console.Parameters;
using DocxToXml.Console.Parameters.Impl;
using Serilog;

namespace DocxToXml.Console
{
    class Program
    {
        private static void Main(
            string i = "",
            string o = "",
            string t = "",
            bool r = false,
            bool n = false,
            bool verbose = false,
            bool noPreserve = false,
            bool skipFootnotes = false,
            bool skipComments = false,
            bool skipImages = false,
            bool att = false,
            bool noIndent = false,
            bool noParallel = false,
            bool watch = false,
            string xslt = ""
        )
        {
            LoggerConfiguration loggerConfiguration = new LoggerConfiguration().WriteTo
                .Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}").Enrich
                .FromLogContext();
            // Debug level shows the queue messages, such as running task counts and picked-up
            // files; otherwise only Information and above are printed.
            if (verbose)
                loggerConfiguration.MinimumLevel.Debug();
            else
                loggerConfiguration.MinimumLevel.Information();
            Log.Logger = loggerConfiguration.CreateLogger();

            // Each raw option string, empty when not given, is wrapped in an object that decides
            // its type and validity.
            IInputParameter inputParameter = new InputParameter(i);
            IOutputParameter outputParameter = new OutputParam(o);
            ITransformationParameter transformationParameter = new TransformationsParameter(t);
            IXsltParameter xsltParameter = new XsltParam(xslt);


            ApplicationParameters applicationParameters = new ApplicationParameters
            (
                inputParameter,
                outputParameter,
                transformationParameter,
                xsltParameter,
                r,
                n,
                noPreserve,
                skipFootnotes,
                skipComments,
                skipImages,
                att,
                noIndent,
                noParallel,
                watch
            );

            CancellationTokenSource cts = new CancellationTokenSource();
            
            IApplication app = GetApplication(applicationParameters, cts);
            // Wait blocks Main until RunAsync finishes, because Main is synchronous.
            app.RunAsync().Wait();
            
            System.Console.WriteLine("Press ENTER to exit.");
            System.Console.ReadLine();
            // Cancelling only after Enter keeps the background consumer alive while the prompt is
            // shown.
            cts.Cancel();
        }

        private static IApplication GetApplication(ApplicationParameters applicationParameters,
            CancellationTokenSource cts)
        {
            IInputParameter inputParameter = applicationParameters.InputParameter;
            IOutputParameter outputParameter = applicationParameters.OutputParameter;
            ITransformationParameter transformationParameter = applicationParameters.TransformationsParameter;
            IXsltParameter xsltParameter = applicationParameters.XsltParameter;
            bool watch = applicationParameters.Watch;

            IApplication app;

            // Validation comes first, so any invalid parameter shows the error report even when
            // --watch is set.
            if (!inputParameter.IsValid() || !outputParameter.IsValid() || !transformationParameter.IsValid() ||
                !xsltParameter.IsValid())
            {
                app = new InvalidParametersApplication(applicationParameters);
            }
            else if (watch)
            {
                app = new WatchingApplication(applicationParameters, cts);
            }
            else
            {
                app = new SingleRunApplication(applicationParameters, cts);
            }

            return app;
        }
    }
}
