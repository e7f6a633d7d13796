/*
 * Converts .docx files to XML through a shared background queue. Items put into TaskQueue are read
 * by a consumer task that the constructor starts; for each item it prunes finished work from
 * CurrentTasks and starts ProcessSingleFileAsync without awaiting it, so several files convert at
 * once. Each conversion loads the file into memory, builds the transformation list from the
 * parameters, runs the converter and writes each successful result into the output folder as .xml.
 * A locked file is re-queued with a one-second delay and one fewer retry. An instance built with
 * another one passed in reuses that instance's queue, consumer task and task list instead of
 * starting its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Xsl;
using DocxToXml.Console.Parameters.Impl;
using DocxToXml.Core;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx;
using DocxToXml.Core.Docx.Extensions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Xml;
using DocxToXml.Core.Docx.TransformationRules.Xml.Context;
using DocxToXml.Core.Xslt;
using Serilog;

namespace DocxToXml.Console
{
    public abstract class ApplicationBase
    {
        /// <summary>
        /// Parsed command-line options; read by every conversion step, and checked for null in the
        /// constructor.
        /// </summary>
        protected ApplicationParameters applicationParameters;
        /// <summary>
        /// Its token ends the consumer loop and cancels pending retry delays.
        /// </summary>
        protected CancellationTokenSource _cts;
        protected AsyncQueue<QueueItem> TaskQueue;
        protected AsyncQueue<QueueItem> WorkQueue;
        protected Task ProcessTaskQueueTask;
        /// <summary>
        /// Tasks started by the consumer and not yet seen as completed; the same list object is
        /// shared with any instance built from this one.
        /// </summary>
        protected List<Task> CurrentTasks;

        public ApplicationBase
        (
            ApplicationParameters applicationParameters,
            CancellationTokenSource cts,
            ApplicationBase mainApplication = null
        )
        {
            this.applicationParameters =
                applicationParameters ?? throw new ArgumentNullException(nameof(applicationParameters));
            _cts = cts;
            // Sharing the queue, the consumer task and the task list means only the first instance
            // runs a consumer, and later instances feed the same pipeline.
            if (mainApplication is not null)
            {   
                TaskQueue = mainApplication.TaskQueue;
                ProcessTaskQueueTask = mainApplication.ProcessTaskQueueTask;
                CurrentTasks = mainApplication.CurrentTasks;
            }
            else {
                TaskQueue = new AsyncQueue<QueueItem>();
                RunTaskQueue();
                CurrentTasks = new();
            }
        }

        /// <summary>
        /// Starts every save before awaiting any, so outputs are written concurrently; WhenAll
        /// completes only after all of them finish, and a failed save surfaces there.
        /// </summary>
        protected async Task SaveResultsAsync(IEnumerable<ITransformationResult> transformationResults)
        {
            IList<Task> tasks = new List<Task>();
            foreach (ITransformationResult result in transformationResults)
                tasks.Add(SaveResultAsync(result));

            await Task.WhenAll(tasks);
        }

        /// <summary>
        /// A failed result is only logged, and no file is written for it.
        /// </summary>
        private async Task SaveResultAsync(ITransformationResult result)
        {
            if (result.Success)
            {
                // The output name is the input name with its extension changed to .xml; e.g.
                // report.docx becomes report.xml. An existing file is overwritten, unless -n
                // (NoClobber) asks to leave it as it is.
                var outputPath = Path.ChangeExtension(Path.Combine(applicationParameters.OutputParameter.Output.FullName, result.Result.Id), "xml");
                if (applicationParameters.NoClobber && File.Exists(outputPath))
                {
                    Log.ForContext<ApplicationBase>().Warning($"Output '{outputPath}' already exists and is left as it is (-n). Input: {result.Result.Id}");
                    return;
                }
                Log.ForContext<ApplicationBase>().Information($"Transformation success! Duration: {result.Duration}. Input: {result.Result.Id}. Output: {outputPath}");
                // FileMode.Create truncates a file that is already there, so a rerun without -n
                // replaces earlier output.
                using (var outputFile = new FileStream(outputPath, FileMode.Create))
                    await result.Result.Data.CopyToAsync(outputFile);
            }
            else
            {
                Log.ForContext<ApplicationBase>().Error($"Transformation error! Message: {result.Message}. Input: {result.Result.Id}");
            }
        }

        /// <summary>
        /// Builds the transformations in order: the docx-to-XML step first when a rules repository
        /// is chosen, then the XSLT step when an XSLT file was given; an empty list means neither
        /// applies.
        /// </summary>
        protected IList<ITransformation> SetupTransformations()
        {
            IList<ITransformation> transformations = new List<ITransformation>();
            ITransformationRulesRepository repository = null;
            // With no -t value, the rules embedded in the program are used; any other type besides
            // File leaves the repository null and adds no docx step.
            if (applicationParameters.TransformationsParameter.Type == TransformationRulesType.NonSpecified)
            {
                repository = new XmlTransformationRulesRepository(new EmbeddedXmlResourceContext());
            }

            if (applicationParameters.TransformationsParameter.Type == TransformationRulesType.File)
            {
                repository = new XmlTransformationRulesRepository
                (
                    new XmlFileContext(applicationParameters.TransformationsParameter.TransformationRules)
                );
            }

            if (repository is not null)
            {
                DocxTransformation docxTransformation = new DocxTransformation
                (
                    new DocxTransformationSettings
                    (
                        ApplicationDefaults.DefaultEncoding,
                        !applicationParameters.NoIndent,
                        ApplicationDefaults.DefaultIndentChars,
                        !applicationParameters.NoPreserve,
                        applicationParameters.SkipFootnotes,
                        applicationParameters.SkipComments,
                        applicationParameters.SkipImages,
                        applicationParameters.StylesAsAttributes,
                        repository.Get()
                    )
                );
                docxTransformation.AddStandardStrategies();
                transformations.Add(docxTransformation);
            }

            if (applicationParameters.XsltParameter.Type == XsltType.File)
            {
                // DTDs in the stylesheet are parsed, but with no XmlResolver nothing outside the
                // stylesheet is fetched.
                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
                var xslCompiledTransform = new XslCompiledTransform();
                using (FileStream fileStream = new FileStream(applicationParameters.XsltParameter.Xslt.FullName, FileMode.Open))
                using( XmlReader reader = XmlReader.Create(fileStream, readerSettings))
                {
                    xslCompiledTransform.Load(reader);
                }
                transformations.Add(new XsltTransformation(xslCompiledTransform));
            }

            return transformations;
        }

        /// <summary>
        /// FileShare.ReadWrite lets the file be read while another process still holds it open for
        /// writing; the whole content is copied into memory so the file handle is closed before
        /// conversion, and the memory stream is handed to the DataUnit rather than disposed here.
        /// </summary>
        protected async Task<IDataUnit> LoadFileToConvertAsync(FileInfo fileInfo)
        {
            MemoryStream outputMemStream = new MemoryStream();
            using (var fileStream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                await fileStream.CopyToAsync(outputMemStream);
                return new DataUnit(fileInfo.Name, outputMemStream);
            }
        }

        /// <summary>
        /// Matches names of editor temporary and lock files, e.g. x.TMP (extension compared
        /// case-insensitively), ~$report.docx, or .~lock.report.docx#.
        /// </summary>
        protected bool IsDocxTempFile(string fileName)
        {
            if (Path.GetExtension(fileName).ToLowerInvariant() == ".tmp") return true;

            if (fileName.StartsWith('~')) return true;

            if (fileName.StartsWith(".~") && fileName.EndsWith('#')) return true;

            return false;
        }

        protected void RunTaskQueue()
        {
            ProcessTaskQueueTask = Task.Run(ProcessTaskQueueAsync);
        }

        /// <summary>
        /// Runs until the token is cancelled; each item is started and not awaited, so the loop
        /// returns at once to wait for the next queue entry.
        /// </summary>
        private async Task ProcessTaskQueueAsync()
        {
            await foreach (var item in TaskQueue.WithCancellation(_cts.Token))
            {
                var filename = item.FullPath;
                
                // Pruning here keeps CurrentTasks from growing with finished tasks, because it is
                // only cleaned when a new item arrives.
                var tasksFinished = CleanupRunningTasks();
                if (tasksFinished.Count > 0)
                {
                    Log.Debug($"Tasks finished by now: {tasksFinished.Count}.");
                }

                Log.Debug($"Currently running tasks: {CurrentTasks.Count}.");
                Log.Debug($"Picked up '{filename}' from the queue...");

                CurrentTasks.Add(ProcessSingleFileAsync(item));
            }
        }

        private async Task<bool> ProcessSingleFileAsync(QueueItem item)
        {
            var filename = item.FullPath;

            // Delay is in milliseconds; retried items carry 1000 so a locked file gets a second
            // before the next attempt.
            if (item.Delay > 0)
            {
                await Task.Delay(item.Delay, _cts.Token);
            }

            var task = RunDocxToXmlAsync(item.FileInfo);
            try
            {
                // Reading the input happens outside RunDocxToXmlAsync's try block, so file errors
                // reach the handlers below, while conversion errors are logged inside that method.
                await task;
            }
            catch (FileNotFoundException)
            {
                Log.Warning($"File '{filename}' not found, skipping.");
                return false;
            }
            catch (IOException)
            {
                // With the default of 10 retries, a file that stays locked is attempted once plus
                // ten more times, a second apart, before this branch gives up.
                if (item.RetriesLeft <= 0)
                {
                    Log.Error($"File '{filename}' is (probably still) locked, giving up.");
                    return false;
                }

                Log.Warning($"The file '{filename}' is (probably still) locked, will retry in a second...");
                TaskQueue.Enqueue(new QueueItem(filename, item.RetriesLeft - 1, 1000));
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Conversion of '{filename}' failed, will retry in a second...");
                TaskQueue.Enqueue(new QueueItem(filename, item.RetriesLeft - 1, 1000));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each call builds a fresh converter and transformation list, so no converter state is
        /// shared between files.
        /// </summary>
        public async Task RunDocxToXmlAsync(FileInfo fileInfo)
        {
            IDocxToXmlSettings settings = new DocxToXmlSettings() { Parallel = !applicationParameters.NoParallel };
            IDocxToXml docxToXml = new DocxToXmlConverter(settings);

            // The file load starts before the transformations are built, so reading the input
            // overlaps with loading rules and the stylesheet.
            Task<IDataUnit> dataUnitTask = LoadFileToConvertAsync(fileInfo);
            IList<ITransformation> transformations = SetupTransformations();
            if (!transformations.Any())
            {
                Log.ForContext<WatchingApplication>().Error(
                    "No transformation specified. Add at least one transformation (-t or --xslt)");
                return;
            }

            IDataUnit dataUnit = await dataUnitTask;
            IEnumerable<ITransformationResult> transformationResult = null;
            try
            {
                transformationResult = await
                    docxToXml.Transform
                    (
                        new[] { dataUnit },
                        new ReadOnlyCollection<ITransformation>(transformations)
                    );
            }
            catch (Exception e)
            {
                Log.Error(e, $"Conversion of '{fileInfo.FullName}' failed.");
            }
            finally
            {
                // Results are saved only when Transform returned; when it threw, the error is
                // logged and nothing is written.
                if (transformationResult is not null)
                {
                    await SaveResultsAsync(transformationResult);
                }
            }
        }

        // Store curently running tasks into a buffer
        private List<Task> CleanupRunningTasks()
        {
            List<Task> tasksFinished = new();
            List<Task> tasksStillRunning = new();
            foreach (var task in CurrentTasks)
            {
                if (task.IsCompleted)
                {
                    tasksFinished.Add(task);
                }
                else
                {
                    tasksStillRunning.Add(task);
                }
            }

            // Reset current tasks
            CurrentTasks.Clear();
            // The list is refilled in place rather than replaced, because the same list object is
            // shared with instances built from this one.
            CurrentTasks.AddRange(tasksStillRunning);
            return tasksFinished;
        }
    }
}
